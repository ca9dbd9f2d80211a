using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Reflection;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// Interactive input form controller class
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute]
    [System.Diagnostics.DebuggerDisplayAttribute("SlidingOutputFormNode ID:{Id}")]
    public class SlidingOutputFormNode : InfoFormNode
    {
        #region Private Members

        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.Category("FormInfo (b) Comms")]
        [System.ComponentModel.ReadOnly(false)]
        private IEcuSystem _ecuSystem;

        [System.Xml.Serialization.XmlArray("SlideBarElement")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("BaseInformation")]
        [System.ComponentModel.Browsable(false)]
        private SlideBarElement[] _slideBarElements;

        private Expression _successExpression = new Expression();

        #endregion Private Members

        #region Public Methods

        /// <summary>
        /// Create a Form user control
        /// </summary>
        /// <returns>generic User Control</returns>
        public override IFormControl CreateUserControl(string title)
        {
            // Create a sub window based on the FormType tag
            IFormControl control = CreateFormControl("SlidingOutputNodeControl");

            // Initialise the control with the parent node and Title
            // Store the property grid information in the node structure
            control.InitialiseControl(this, title);

            // Each call to CreateUserControl adds another handler. Creating the control twice
            // makes one slider change send the command twice.
            this.UpdateCommsEvent += this.SlidingOutputFormNode_UpdateEvent;
            return control;
        }

        /// <summary>
        /// Event thrown in case an error has been encountered
        /// </summary>
        public event System.EventHandler<ErrorEventArgs> ErrorEvent;

        /// <summary>
        /// Event to perform a command based on a slidebar change
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void SlidingOutputFormNode_UpdateEvent(object sender, UpdateArgs e)
        {
            Error error = null;
            Guid sessionId = Guid.Empty;
            MethodInfo method = null;
            Type serviceType = null;
            IDBData db = DBData.Instance;
            // Nothing is sent unless the ECU system exists and its comms are running. A failure
            // here raises ErrorEvent from CreateEcuSystem.
            if (CreateEcuSystem())
            {
                // Get the service object
                serviceType = this._ecuSystem.Services.GetType();
                // The service is looked up by name on the runtime type of Services, so e.Service
                // must match a public method name exactly. If no such method exists, method is
                // null and the next line throws.
                method = serviceType.GetMethod(e.Service);

                // Invoking Method with Array Parameter
                object[] newArray = new object[method.GetParameters().Length];
                List<byte> dataList = new List<byte>();
                if (e.ACommand != null)
                {
                    dataList = new List<byte>();
                    dataList.AddRange(e.ACommand.Data);
                    dataList.Add(e.Value);
                }

                if (dataList.Count > 0)
                {
                    // When a command is present, its bytes come first and the slider value is
                    // appended last. For example, command data {0x2F, 0x01} with Value 0x40 sends
                    // {0x2F, 0x01, 0x40} as the first argument.
                    newArray[0] = dataList.ToArray();
                }
                else
                {
                    // Without a command, the raw slider value alone is passed as the first
                    // argument. The target method must therefore take a parameter that accepts it
                    // as its first argument.
                    newArray[0] = e.Value;
                }

                // ProcessingComms both returns the error and writes it through the out parameter;
                // the returned value is what is kept here.
                error = this.ProcessingComms(e.Service, serviceType, newArray, method, out error);

                if (error != null)
                {
                    if (this.ErrorEvent != null)
                    {
                        ErrorEventArgs eventArgs = new ErrorEventArgs(new ErrorEventData(error));
                        // Listeners receive the update's Id as the sender rather than this node.
                        this.ErrorEvent(e.Id, eventArgs);
                    }
                }
            }
        }


        /// <summary>
        /// Gets or sets the SlideBarElements
        /// </summary>  
        public SlideBarElement[] SlideBarElements
        {
            get { return this._slideBarElements; }
            set { this._slideBarElements = value; }
        }

        /// <summary>
        /// Gets or sets the Node's Parent Guided Routine
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override GuidedRoutine Parent
        {
            get
            {
                return base.Parent;
            }

            set
            {
                base.Parent = value;
                if (value != null)
                {
                    // The success expression shares the parent routine's variable table rather
                    // than holding its own. Setting Parent to null keeps the previous table.
                    this._successExpression.Variables = value.Variables;
                }
            }
        }

        #endregion // public properties

        #region private methods

        /// <summary>
        /// Processing the comms based on the selected railway slider value
        /// </summary>        
        private Error ProcessingComms(string service, Type type, object[] newArray, MethodInfo methodInfo, out Error error)
        {
            error = null;

            // Invoking method without Array Parameter
            LoggerSingleton.Instance.InfoFormat("Invoking {0} Method", service);

            error = (Error)type.InvokeMember(
                service,
                BindingFlags.InvokeMethod,
                null,
                this._ecuSystem.Services,
                newArray);

            if (error != null)
            {
                // Marks the routine as failed through its shared variable table. This assumes
                // Parent is set and that "@ErrorOccurred" exists in that table.
                this.Parent.Variables["@ErrorOccurred"].Value = true.ToString();
            }
            else
            {
                // Parameter signatures are logged only after a successful call.
                foreach (ParameterInfo param in methodInfo.GetParameters())
                {
                    LoggerSingleton.Instance.InfoFormat(" Param: {0} {1}", param.ParameterType, param.Name);
                }
            }

            return error;
        }

        #endregion // private methods

        #region Private Create Methods

        /// <summary>
        /// Create the device
        /// </summary>
        /// <returns>
        /// a bool indicating if the device was created or not
        /// </returns>
        private bool CreateEcuSystem()
        {
            Error error = null;
            bool created = true;

            // Create the ECUSystem object
            if (this._ecuSystem == null)
            {
                // Create the ECUSystem for a particular ECU (default VM)
                this._ecuSystem = SessionManager.Instance.ObtainECUSystem(Guid.Empty, this._ecuId, out error);
                // A failed lookup leaves created false and skips the comms start below.
                created = error == null;
            }

            // A null system with no error is also treated as not created.
            if (error == null && this._ecuSystem != null)
            {
                if (!this._ecuSystem.IsCommsRunning)
                {
                    LoggerSingleton.Instance.InfoFormat("Starting Comms For ECUSystem for ECUID :{0}", this._ecuId);
                    byte[][] lastData;
                    // Comms are started lazily on the first slider change. The data returned
                    // through lastData is not used.
                    error = this._ecuSystem.Services.StartComms(out lastData);
                    created = error == null;
                }
            }
            else
            {
                created = false;
            }

            if (error != null && this.ErrorEvent != null)
            {
                this.ErrorEvent(this, new ErrorEventArgs(new ErrorEventData(error)));
            }

            return created;
        }
        #endregion // Private Create Methods
    }
}
