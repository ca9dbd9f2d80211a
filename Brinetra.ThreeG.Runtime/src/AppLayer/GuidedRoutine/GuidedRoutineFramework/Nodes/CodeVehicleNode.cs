using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes.Phrases;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleConfiguration;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// CodeVehicleNode provides a Node type to support Instruction
    /// based communication to the VM.
    /// 
    /// CodeVehicleNode provides flow of control for design purposes.
    /// <list type="bullet">
    /// <item>
    /// The Success attribute defines the transition to use after successding out the node.
    /// </item>
    /// <item>
    /// The Fail attribute defines the transition to use after failing out the node.
    /// </item>
    /// <item>
    /// The Timeout attribute defines the transition to use after timing out on the node.
    /// </item>
    /// </list>
    /// </summary>
    /// <remarks>
    /// The transitions leaving the CodeVehicleNode when the Exit Code is exectued are controlled by the
    /// Success, Fail and Timeout attributes of the node.
    /// </remarks>
    [XmlType]
    [DebuggerDisplay("CodeVehicleNode ID:{Id}")]
    public class CodeVehicleNode : InfoFormNode
    {
        private object _errorObject = new object(); 
        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeVehicleNode"/> class.
        /// </summary>
        public CodeVehicleNode()
        {
            // The start message and note mnemonics start blank, and the note is shown as a
            // stopwatch while coding runs.
            _startMessage.PhraseMnemonic = "";

            // Creates a specific note for the codevehicle node.
            Note.PhraseMnemonic = "";
            Note.Type = Note.NoteType.Stopwatch;
        }
        #endregion
        #region Properties (3)

        /// <summary>
        /// The default Start message we wish to display to the User.
        /// </summary>
        DisplayString _startMessage = new DisplayString();

        /// <summary>
        /// Gets or sets the SubHeading text.
        /// </summary>
        /// <value>The SubHeading text.</value>
        [XmlElement()]
        [Category("FormInfo (a) SubHeading")]
        public override DisplayString SubHeadingText
        {
            // The sub heading is held in this node's own field, so the base sub heading is not
            // used.
            set { 
                _startMessage = value; 
            }
            get { return _startMessage; }
        }

        #endregion
        #region Methods (4)
        public void DoCodeVehicle()
        {
            string appDataDirectory = string.Empty;
                         
            VehicleConfigurationModel model = new VehicleConfigurationModel();

            appDataDirectory = model.CommonAppDataDirectory;
            // When the folder name has no space it is rewritten to the spaced form; the
            // configuration file is then expected in its VehicleConfiguration subfolder.
            if (appDataDirectory.Contains("THINKDiagnostics"))
            {
                appDataDirectory = appDataDirectory.Replace("THINKDiagnostics", "THINK Diagnostics") + @"VehicleConfiguration\VehicleConfiguration.xml";
            }
            else
            {
                // The data directory is concatenated directly, so it must already end with a path
                // separator.
                appDataDirectory = appDataDirectory + @"VehicleConfiguration\VehicleConfiguration.xml"; 
            }

            model.InitialiseConfigurationSystem(appDataDirectory);
           
            // A null result from ProgramDefaultValues is treated as success; any returned object
            // marks an error.
            if (model.ProgramDefaultValues() == null)
            {
                // The parent routine must define @ErrorOccurred, or the lookup fails; the value is
                // stored as the text "False" or "True".
                Parent.Variables["@ErrorOccurred"].Value = false.ToString(); 
            }
            else
            {
                Parent.Variables["@ErrorOccurred"].Value = true.ToString();
            }
            
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override String ToString()
        {
            // The trailing newline separates this node from the next when routines are written out
            // as text.
            return base.ToString() + "\n";
        }

        /// <summary>
        /// Creates the user control.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public override IFormControl CreateUserControl(string title)
        {
            IFormControl control = CreateFormControl("CodeVehicleNodeControl");
            control.InitialiseControl(this, title);
            return control;
        }

        public void Dispose()
        { 
            
        }
        /// <summary>
        /// Clone functionality for creating copies of the current instance.
        /// Returns a new instance of the Node in a generic format.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // A new CodeVehicleNode is passed so the clone keeps the derived type.
            return CloneNode(this, new CodeVehicleNode());
        }
        #endregion
    }
}
