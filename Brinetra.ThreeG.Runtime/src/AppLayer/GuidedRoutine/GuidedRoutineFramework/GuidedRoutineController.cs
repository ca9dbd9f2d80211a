/*
 * Hosts the guided routine interface in two views: a selection panel, whose inner activation panel
 * holds the menu control, and a container panel holding the running routine control. A menu must
 * be assigned before a routine list, because the list is only passed to a menu already present.
 * When the menu raises DisplayGuidedRoutine, the routine is read from an embedded resource, a file
 * or the database, launched in the menu's routine control, and StartGuidedRoutine is raised.
 * Closing that control makes Reset dispose it, return to the selection view and raise
 * StopGuidedRoutine.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes;
using Brinetra.ThreeG.Security.Encryption.Utilities;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
{
    public class GuidedRoutineController : UserControl, IGuidedRoutineController
    {
        private Guid _ecuId = Guid.Empty;

        /// <summary>
        /// Used only when UseEmbeddedRoutines is true; the resource name is ContentEmbeddedPath
        /// followed directly by the menu's routine file name.
        /// </summary>
        public Assembly ContentAssembly { get; set; }
        public string ContentEmbeddedPath { get; set; }

        public Panel pnlGuidedRoutineContainer;

        private Panel pnlGuidedRoutineActivation;        
        private Panel pnlGuidedRoutineSelection;
        private IGuidedRoutineMenu _guidedRoutineMenu;
        private List<GuidedRoutineDataItem> _guidedRoutineList;
        #region Public properties

        public event EventHandler StartGuidedRoutine;
        public event EventHandler StopGuidedRoutine;

        public bool UseEmbeddedRoutines { get; set; }

        /// <summary>
        /// When true, embedded content is always decrypted; when false, it is decrypted only if it
        /// lacks the root element text.
        /// </summary>
        public bool RoutinesEncrypted { get; set; }

        public virtual Guid EcuId
        {
            get { return _ecuId; }
            set
            {
                _ecuId = value;
            }
        }

        /// <summary>
        /// Setting null is ignored and keeps the current menu; each non-null assignment adds
        /// another menu control to the activation panel and another DisplayGuidedRoutine
        /// subscription.
        /// </summary>
        public IGuidedRoutineMenu GuidedRoutineMenu
        {
            get { return _guidedRoutineMenu; }
            set
            {
                if (value != null)
                {
                    DisplayMenu(value);
                }
            }
        }

        public List<GuidedRoutineDataItem> GuidedRoutineList
        {
            get { return _guidedRoutineList; }
            // Null is ignored, and a list set before any menu exists is dropped inside
            // ShowMenuItems, so the getter keeps returning the previous list.
            set
            {
                if (value != null)
                {
                    ShowMenuItems(value);
                }
            } 
        }
        #endregion

        public GuidedRoutineController()
        {
            InitializeComponent();
            UseEmbeddedRoutines = false;

            this.Dock = DockStyle.Fill;
        }


        private void InitializeComponent()
        {
            this.pnlGuidedRoutineContainer = new System.Windows.Forms.Panel();
            this.pnlGuidedRoutineActivation = new System.Windows.Forms.Panel();
            this.pnlGuidedRoutineSelection = new System.Windows.Forms.Panel();
            this.pnlGuidedRoutineSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlGuidedRoutineContainer
            // 
            this.pnlGuidedRoutineContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGuidedRoutineContainer.Location = new System.Drawing.Point(0, 0);
            this.pnlGuidedRoutineContainer.Margin = new System.Windows.Forms.Padding(0);
            this.pnlGuidedRoutineContainer.Name = "pnlGuidedRoutineContainer";
            this.pnlGuidedRoutineContainer.Size = new System.Drawing.Size(811, 519);
            this.pnlGuidedRoutineContainer.TabIndex = 9;
            this.pnlGuidedRoutineContainer.Visible = false;
            // 
            // pnlGuidedRoutineActivation
            // 
            this.pnlGuidedRoutineActivation.BackColor = System.Drawing.Color.Transparent;
            this.pnlGuidedRoutineActivation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGuidedRoutineActivation.Location = new System.Drawing.Point(0, 0);
            this.pnlGuidedRoutineActivation.Margin = new System.Windows.Forms.Padding(0);
            this.pnlGuidedRoutineActivation.Name = "pnlGuidedRoutineActivation";
            this.pnlGuidedRoutineActivation.Size = new System.Drawing.Size(811, 519);
            this.pnlGuidedRoutineActivation.TabIndex = 1;
            // 
            // pnlGuidedRoutineSelection
            // 
            this.pnlGuidedRoutineSelection.BackColor = System.Drawing.Color.Transparent;
            this.pnlGuidedRoutineSelection.Controls.Add(this.pnlGuidedRoutineActivation);
            this.pnlGuidedRoutineSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGuidedRoutineSelection.Location = new System.Drawing.Point(0, 0);
            this.pnlGuidedRoutineSelection.Margin = new System.Windows.Forms.Padding(0);
            this.pnlGuidedRoutineSelection.Name = "pnlGuidedRoutineSelection";
            this.pnlGuidedRoutineSelection.Size = new System.Drawing.Size(811, 519);
            this.pnlGuidedRoutineSelection.TabIndex = 10;
            // 
            // GuidedRoutineController
            // 
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlGuidedRoutineSelection);
            this.Controls.Add(this.pnlGuidedRoutineContainer);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "GuidedRoutineController";
            this.Size = new System.Drawing.Size(811, 519);
            this.pnlGuidedRoutineSelection.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #region Display different types of controls methods

        private void DisplayMenu(IGuidedRoutineMenu guidedRoutineMenu)
        {
            // Controls may only be touched on the UI thread, so calls from other threads re-enter
            // this method there through a blocking Invoke; ShowMenuItems and Reset follow the same
            // pattern.
            if (this.InvokeRequired)
            {
                MethodInvoker mi = (() => DisplayMenu(guidedRoutineMenu));
                this.Invoke(mi);
                return;
            }
            _guidedRoutineMenu = guidedRoutineMenu;
            _guidedRoutineMenu.DisplayGuidedRoutine += (guidedRoutineControl_DisplayGuidedRoutine);
            pnlGuidedRoutineActivation.Controls.Add(guidedRoutineMenu as Control);
            pnlGuidedRoutineActivation.Refresh();
        }

        private void ShowMenuItems(List<GuidedRoutineDataItem> guidedRoutineList)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker mi = (() => ShowMenuItems(guidedRoutineList));
                this.Invoke(mi);
                return;
            }
            
            if (_guidedRoutineMenu != null)
            {
                _guidedRoutineList = guidedRoutineList;
                _guidedRoutineMenu.DisplayMenu(guidedRoutineList);
            }
        }

        private void guidedRoutineControl_Close(object sender, EventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Disposes the routine controls hosted in the container, switches back to the selection
        /// view and raises StopGuidedRoutine; it can be called from any thread.
        /// </summary>
        public void Reset()
        {
            if (this.InvokeRequired)
            {
                MethodInvoker mi = (() => Reset());
                this.Invoke(mi);
                return;
            }

            foreach (var ctrl in this.pnlGuidedRoutineContainer.Controls)
            {
                ((Control)ctrl).Dispose();
            }
            this.pnlGuidedRoutineContainer.Visible = false;
            this.pnlGuidedRoutineSelection.Visible = true;
            this.Refresh();
            OnStopGuidedRoutine();            
        }       
        #endregion

        #region Load/Dispose GuidedRoutine methods

        /// <summary>
        /// StartGuidedRoutine is raised even when loading fails or finds no routine; embedded load
        /// errors are reported through ErrorHandlingModel, while LoadRoutine reports none.
        /// </summary>
        private void guidedRoutineControl_DisplayGuidedRoutine(object sender, EventArgs e)
        {
            Error displayError = null;
            if (UseEmbeddedRoutines)
            {
                displayError = LoadEmbeddedRoutine();
                if (displayError != null)
                    ErrorHandlingModel.Instance.ErrorNotification(displayError);
            }
            else
            {
                LoadRoutine();
            }

            OnStartGuidedRoutine();
            
        }

        private void LoadRoutine()
        {
            var guidedControl = _guidedRoutineMenu.GuidedRoutineControl;
            guidedControl.Close += (guidedRoutineControl_Close);
            guidedControl.EcuId = EcuId;
            string filepath = GuidedRoutineFrameworkConfig.GuidedRoutinesPath();

            // A configured path containing %COMMONAPPDATA% becomes an absolute path under the
            // common application data folder; any other path is taken relative to the current
            // directory with a .\ prefix. In both cases the routine file name is appended
            // directly.
            if (filepath.Contains("%COMMONAPPDATA%"))
            {
                filepath = filepath.Replace("%COMMONAPPDATA%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                filepath += _guidedRoutineMenu.RoutineFileName;
            }
            else
            {
                filepath = ".\\" + GuidedRoutineFrameworkConfig.GuidedRoutinesPath() + _guidedRoutineMenu.RoutineFileName; 
            }

            GuidedRoutine guidedRoutine;

            // A missing file falls back to database content stored under the same file name; a
            // null result from either source leaves the selection view in place.
            if (File.Exists(filepath))
                guidedRoutine = GuidedRoutine.LoadFromFile(filepath);
            else
                guidedRoutine = GuidedRoutine.LoadFromDB(_guidedRoutineMenu.RoutineFileName);

            if (guidedRoutine != null)
            {
                guidedControl.LaunchWizard(guidedRoutine);
                this.pnlGuidedRoutineContainer.Controls.Add(guidedControl as Control);
                ((Control)guidedControl).Dock = DockStyle.Fill;
                this.pnlGuidedRoutineContainer.Visible = true;
                this.pnlGuidedRoutineSelection.Visible = false;
                this.Refresh();
            }
        }

        private Error LoadEmbeddedRoutine()
        {
            Error error = null;
            String content = "";
            var guidedControl = _guidedRoutineMenu.GuidedRoutineControl;
            guidedControl.Close += (guidedRoutineControl_Close);
            guidedControl.EcuId = EcuId;

            try
            {
                String fileName = _guidedRoutineMenu.RoutineFileName;
                // A missing resource gives a null stream, which makes StreamReader throw; the
                // catch below turns that, like any other exception here, into a Severe
                // ModelResourceError.
                using (Stream stream = ContentAssembly.GetManifestResourceStream(ContentEmbeddedPath + fileName))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        content = reader.ReadToEnd();
                    }
                }

                // A decryption error is kept and returned, and the check below then skips
                // displaying anything.
                if (RoutinesEncrypted || content.ToLower().IndexOf("<guidedroutine") < 0)
                {
                    String result;
                    SecurityUtilities securityUtilities = new SecurityUtilities();
                    error = securityUtilities.StringDecrypt(content, out result);
                    if (error == null)
                    {
                        content = result;
                    }
                }
                    
                // Empty content is skipped without an error, so nothing is shown and null is
                // returned.
                if ((error == null) && (content != string.Empty))
                {
                    GuidedRoutine guidedRoutine;
                    error = GuidedRoutine.LoadFromString(content, out guidedRoutine);
                    if (error == null)
                    {
                        guidedControl.LaunchWizard(guidedRoutine);
                        this.pnlGuidedRoutineContainer.Controls.Add(guidedControl as Control);
                        ((Control) guidedControl).Dock = DockStyle.Fill;
                        this.pnlGuidedRoutineContainer.Visible = true;
                        this.pnlGuidedRoutineSelection.Visible = false;
                        this.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Severe, ErrorNumberType.ModelResourceError,
                    "Unable to load guided routine.");
            }
            
            return error;
        }

        public string GetResourceTextFile(string filename)
        {
            string result = string.Empty;

            // Reads from this control's own assembly rather than ContentAssembly, using the fixed
            // resource prefix shown joined to filename.
            using (Stream stream = GetType().Assembly.GetManifestResourceStream("assembly.folder." + filename))
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    result = sr.ReadToEnd();
                }
            }
            return result;
        }
        #endregion

        #region Events

        /// <summary>
        /// Checks for subscribers first because raising an event with none attached would throw a
        /// NullReferenceException.
        /// </summary>
        private void OnStartGuidedRoutine()
        {
            if (StartGuidedRoutine != null)
            {
                StartGuidedRoutine(this, EventArgs.Empty);
            }
        }

        private void OnStopGuidedRoutine()
        {
            if (StopGuidedRoutine != null)
            {
                StopGuidedRoutine(this, EventArgs.Empty);
            }
        }

        #endregion              
    }
}
