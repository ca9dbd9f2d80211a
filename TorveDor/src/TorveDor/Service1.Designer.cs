namespace TorveDor
{
    public class Service1 : System.ServiceProcess.ServiceBase
    {

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Object constructor: perform object initialisation
        /// </summary>

        public Service1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Called when service control manager has dispatched a start command
        /// </summary>
        /// <param name="args">A null-terminated array of pointers to strings containing 
        /// the arguments passed to the dispatch mechanism</param>
        protected override void OnStart(string[] args)
        {
        }
        /// <summary>
        /// Called when service control manager has dispatched a stop command
        /// </summary>
        protected override void OnStop()
        {
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// initialise components
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            // 
            // Service1 
            // 
            this.ServiceName = "Service1";
        }
        #endregion

    }
}
