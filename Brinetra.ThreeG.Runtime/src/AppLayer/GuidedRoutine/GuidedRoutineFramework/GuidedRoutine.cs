/*
 * Describes a guided routine as nodes, variables and display phrases, and moves it between memory
 * and XML. New routines come from CreateConfiguredGuidedRoutine, which seeds a start node, a stop
 * node and five built-in variables. Routines are loaded either from a file, which may be
 * encrypted, or from the database, and both paths end in LoadFromString. LoadFromString
 * deserializes, rebuilds the Parent links, and adds @CommsSuccess if it is missing. FindNode and
 * Validate both sort the node list in place first, so node order changes whenever either runs.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes.Phrases;
using Brinetra.ThreeG.Security.Encryption.Utilities;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes.Branches;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
{
    [Serializable]
    [XmlType]
    [DebuggerDisplayAttribute("GuidedRoutine: {WelcomeGuidedRoutineName}")]
    public class GuidedRoutine : IDisposable, IValidate
    {
        private int _guidedRoutineId;
        private RoutinesEnum _guidedRoutineStatus;
        private Variables _variables = new Variables();
        private NodeCollection _nodes = new NodeCollection();
        private Phrase _guidedRoutineName = new DisplayString();
        private int _modelId = -1;
        private string _xmlFileName = string.Empty;
        private string _modelSystem = string.Empty;
        private Phrase _welcomeGuidedRoutineName = new DisplayString(); 

        /// <summary>
        /// Leaves the node and variable collections empty; XmlSerializer needs this parameterless
        /// constructor, and callers wanting a usable blank routine go through
        /// CreateConfiguredGuidedRoutine instead.
        /// </summary>
        public GuidedRoutine()
        {
        }

        /// <summary>
        /// Seeds a blank routine with a start node placed 100 units above a stop node at the same
        /// X, both owned by this routine, plus five built-in variables with their initial values
        /// and placeholder mnemonics for the welcome and routine names.
        /// </summary>
        private void Configure()
        {
            StartNode startNode = new StartNode();
            startNode.Layout.X = 100;
            startNode.Layout.Y = 100;
            startNode.Parent = this;

            _nodes.Add(startNode);

            StopNode stopNode = new StopNode();
            stopNode.Layout.X = 100;
            stopNode.Layout.Y = 200;
            stopNode.Parent = this;
            _nodes.Add(stopNode);

            _variables.Add(new Variable("@ButtonClicked", Variable.VariableType.String,""));
            _variables.Add(new Variable("@GuidedRoutineSuccess", Variable.VariableType.Bool, @"true"));
            _variables.Add(new Variable("@ErrorOccurred", Variable.VariableType.Bool, "false"));
            _variables.Add(new Variable("@ErrorNumberType", Variable.VariableType.String, ""));
            _variables.Add(new Variable("@CommsSuccess", Variable.VariableType.Bool, "false"));

            _welcomeGuidedRoutineName.PhraseMnemonic = "GR_WELCOME_TO_GUIDED_ROUTINE";
            _guidedRoutineName.PhraseMnemonic = "GR_NEW_GUIDED_ROUTINE";
        }

        public static GuidedRoutine CreateConfiguredGuidedRoutine()
        {
            GuidedRoutine guidedRoutine = new GuidedRoutine();
            guidedRoutine.Configure();
            return guidedRoutine;
        }

        #region Serialised Properties

        [XmlElement]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("Display")]
        public Phrase GuidedRoutineName
        {
            get { return _guidedRoutineName; }
            set { _guidedRoutineName = value; }
        }

        /// <summary>
        /// Defaults to -1 and is not serialized, so a loaded routine always starts with -1 until a
        /// caller sets it.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [ReadOnly(true)]
        public int ModelID
        {
            get { return _modelId; }
            set { _modelId = value; }
        }

        /// <summary>
        /// Unlike ModelID and ModelSystem this has no XmlIgnore, so XmlSerializer still writes and
        /// reads it as an element even without an XmlElement attribute.
        /// </summary>
        [Category("Display")]
        [ReadOnly(true)]
        public string XMLFileName
        {
            get { return _xmlFileName; }
            set { _xmlFileName = value; }
        }

        [XmlElement]
        [Category("Display")]
        [ReadOnly(true)]
        public int GuidedRoutineID
        {
            get { return _guidedRoutineId; }
            set { _guidedRoutineId = value; }
        }

        [XmlIgnore]
        [Category("Display")]
        public RoutinesEnum GuidedRoutineStatus
        {
            get { return _guidedRoutineStatus; }
            set { _guidedRoutineStatus = value; }
        }        
        
        [XmlIgnore]
        [Category("Display")]
        [ReadOnly(true)]
        public string ModelSystem
        {
            get { return _modelSystem; }
            set { _modelSystem = value; }
        }

        [XmlElement]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("Display")]
        public Phrase WelcomeGuidedRoutineName
        {
            get { return _welcomeGuidedRoutineName; }
            set { _welcomeGuidedRoutineName = value; }
        }
        #endregion

        #region Serialised Collections
        /// <summary>
        /// XmlSerializer can only handle the node subclasses listed here, so a new Node subclass
        /// must be added to this list or serializing a routine that contains it fails; with no
        /// setter, deserialization fills the collection returned by the getter.
        /// </summary>
        [XmlArray]
        [XmlArrayItem(typeof(CommsNode))]
        [XmlArrayItem(typeof(AuthorisationNode))]
        [XmlArrayItem(typeof(BlinkCodeFormNode))]
        [XmlArrayItem(typeof(DataEntryFormNode))]
        [XmlArrayItem(typeof(ConfigDataEntryFormNode))]
        [XmlArrayItem(typeof(FormNode))]
        [XmlArrayItem(typeof(InfoFormNode))]
        [XmlArrayItem(typeof(FileInfoFormNode))]
        [XmlArrayItem(typeof(LearnDataFormNode))]
        [XmlArrayItem(typeof(FlashProgrammingNode))]
        [XmlArrayItem(typeof(ManualTestFormNode))]
        [XmlArrayItem(typeof(VehicleInfoFormNode))]
        [XmlArrayItem(typeof(WebSecurityNode))]
        [XmlArrayItem(typeof(EcuIdentFormNode))]
        [XmlArrayItem(typeof(VehicleConfigFormNode))]
        [XmlArrayItem(typeof(DataGridFormNode))]
        [XmlArrayItem(typeof(FileSelectNode))]
        [XmlArrayItem(typeof(FaultReadFormNode))]
        [XmlArrayItem(typeof(FaultClearFormNode))]
        [XmlArrayItem(typeof(FaultReadClearFormNode))]
        [XmlArrayItem(typeof(OptionFormNode))]
        [XmlArrayItem(typeof(AssignmentNode))]
        [XmlArrayItem(typeof(StartNode))]
        [XmlArrayItem(typeof(StopNode))]
        [XmlArrayItem(typeof(CodeVehicleNode))]
        [XmlArrayItem(typeof(SlidingOutputFormNode))]
        [XmlArrayItem(typeof(SpecialAppsNode))]
        [XmlArrayItem(typeof(BrakeBleedFormNode))]
        [XmlArrayItem(typeof(TripRecorderFormNode))]
        [XmlArrayItem(typeof(TransponderSetupFormNode))]
        [XmlArrayItem(typeof(TransponderSetupFormNodeGen2))]
        [XmlArrayItem(typeof(FileDownloadNode))]
        [XmlArrayItem(typeof(RunRoutineNode))]
        [XmlArrayItem(typeof(LiveDataNode))]
        [XmlArrayItem(typeof(WpfDisplayNode))]
        [ReadOnly(true)]
        [Browsable(false)]
        public NodeCollection Nodes
        {
            get { return _nodes; }
        }

        [XmlArray]
        [XmlArrayItem("Variable", typeof(Variable))]
        [Category("Variables")]
        public Variables Variables
        {
            get { return _variables; }
            set { _variables = value; }
        }
        #endregion

        #region Communication methods
        /// <summary>
        /// Loads the guided routine from the path and file name specified
        /// </summary>
        public static GuidedRoutine LoadFromFile(string filename)
        {            
            string fileString = "";
            GuidedRoutine loadedRoutine;

            using (var sReader = new StreamReader(filename))
            {
                fileString = sReader.ReadToEnd();
            }            
            

            // Plain routine XML contains the root element name; text without it, checked
            // case-insensitively, is treated as encrypted. A non-null return from StringDecrypt is
            // an error, and in that case the raw text is passed on unchanged.
            if (fileString.ToLower().IndexOf("<guidedroutine") < 0)
            {
                 string result;
                 SecurityUtilities securityUtilities = new SecurityUtilities();

                if (securityUtilities.StringDecrypt(fileString, out result) == null)
                {
                    fileString = result;
                }
            }

            // The Error returned by LoadFromString is discarded here, so callers see a failed load
            // only as a null result; malformed XML still makes the serializer throw.
            LoadFromString(fileString, out loadedRoutine);

            return loadedRoutine;
        }

        /// <summary>
        /// Retrieves the content of the guided routine from the DataBase
        /// </summary>
        public static GuidedRoutine LoadFromDB(string filename)
        {
            string grString = DBData.Instance.GetGuidedRoutineContent(filename);
            GuidedRoutine loadedGr = null;

            // Empty or null database content returns null without attempting deserialization.
            if(!string.IsNullOrEmpty(grString))
            {
                LoadFromString(grString, out loadedGr);
            }
            return loadedGr;
        }

        /// <summary>
        /// Returns null and sets guidedRoutine on success; returns a Severe ModelResourceError and
        /// leaves guidedRoutine null when deserialization yields no GuidedRoutine.
        /// </summary>
        public static Error LoadFromString(string routineString, out GuidedRoutine guidedRoutine)
        {
            Error loadError = null;
            XmlSerializer deserializer = new XmlSerializer(typeof(GuidedRoutine));
            guidedRoutine = null;

            using (TextReader reader = new StringReader(routineString))
            {
                guidedRoutine = deserializer.Deserialize(reader) as GuidedRoutine;
            }

            if (guidedRoutine != null)
            {
                // Set parent references
                foreach (Node node in guidedRoutine.Nodes)
                {
                    // Every node points back to the loaded routine and every branch to its owning
                    // node, matching what Configure sets up for freshly created nodes.
                    node.Parent = guidedRoutine;

                    foreach (Branch branch in node.Branches)
                    {
                        branch.Parent = node;
                    }                    
                }

                // Whether an existing entry counts as a match depends on how Variables.Contains
                // compares Variable objects; only when no match is found is this default added,
                // giving loaded routines the same @CommsSuccess that Configure seeds.
                Variable commsSuccessVar = new Variable("@CommsSuccess", Variable.VariableType.Bool, "false");
                // Ensure the "@CommsSuccess" variable exists
                if (!guidedRoutine._variables.Contains(commsSuccessVar))
                {
                    guidedRoutine._variables.Add(commsSuccessVar);
                }
            }
            else
            {
                loadError = new Error(null, ErrorLevel.Severe, ErrorNumberType.ModelResourceError,
                    "Unable to load guided routine.");
            }

            return loadError;
        }

        /// <summary>
        /// Save the guided routine to an xml file for later use by the Diagnostics application
        /// </summary>
        public void SaveToFile(string filename)
        {
             // The serializer gets an empty default namespace, and the target path is the
             // configured routines folder joined to filename by plain concatenation, so that
             // configured path must already end with a separator.
             XmlSerializer serializer = new XmlSerializer(typeof(GuidedRoutine),"");

            // Save the XML to file
            XmlTextWriter writer = new XmlTextWriter(GuidedRoutineFrameworkConfig.GuidedRoutinesPath() + filename, Encoding.UTF8);
            writer.Formatting = Formatting.Indented;

            serializer.Serialize(writer, this);
            writer.Close();
        }
        #endregion


        /// <summary>
        /// Disposes every variable and node, then empties both collections so the routine holds no
        /// references to them afterwards.
        /// </summary>
        public void Dispose()
        {
            foreach (Variable variable in _variables)
            {
                variable.Dispose();
            }

            _variables.Clear();

            foreach (Node node in _nodes)
            {
                node.Dispose();
            }

            _nodes.Clear();
        }

        /// <summary>
        /// Searches for a node with matching identifier and if found returns that node to the caller
        /// </summary>
        public Node FindNode(int nodeId)
        {
            // BinarySearch needs a sorted list, so _nodes is reordered in place here; the probe
            // node carries only the Id, so a match depends on Node's comparison looking at Id.
            _nodes.Sort();

            Node requestedNode = new Node();
            requestedNode.Id = nodeId;

            int foundIndex = _nodes.BinarySearch(requestedNode);

            // A negative index from BinarySearch means no node has this Id; when Ids are
            // duplicated, any one of the equal nodes may be returned.
            if (foundIndex < 0)
            {
                return null;
            }

            return _nodes[foundIndex];
        }

        /// <summary>
        /// Collects every problem instead of stopping at the first: missing phrases, duplicate node
        /// Ids, each node's own checks and each variable's checks; if any message was gathered, one
        /// Exception listing them all is thrown at the end.
        /// </summary>
        public void Validate()
        {
            _nodes.Sort();

            // Duplicates are found by comparing each Id only with the one before it, which works
            // because the list was just sorted; for Ids 3, 5, 5 the third node fails with
            // "Duplicate Node Id:5".
            int lastId = Int32.MinValue;
            Node[] validateNodes = _nodes.ToArray();

            StringBuilder validationErrors = new StringBuilder();

            try
            {
                // Throwing and catching locally turns each failed check into one collected message
                // without ending validation.
                if (_welcomeGuidedRoutineName.PhraseString == null)
                {
                    throw new Exception("Welcome Message: no phrase for phrase ID: "
                        + _welcomeGuidedRoutineName.PhraseMnemonic);
                }
            }
            catch (Exception ex)
            {
                validationErrors.AppendLine(ex.Message);
            }

            try
            {
                if (_guidedRoutineName.PhraseString == null)
                {
                    throw new Exception("Guided Routine Name: no phrase for phrase ID: "
                        + _guidedRoutineName.PhraseMnemonic);
                }
            }
            catch (Exception ex)
            {
                validationErrors.AppendLine(ex.Message);
            }

            foreach (Node node in validateNodes)
            {
                try
                {
                    // Flags are cleared first so a node corrected since the last run loses its old
                    // error, and the catch below records only this run's message.
                    node.NodeError = false;
                    node.NodeErrorText = string.Empty;

                    if (node.Id == lastId)
                    {
                        throw new Exception("Duplicate Node Id:" + node.Id);
                    }
                    lastId = node.Id;

                    node.Validate();
                }
                catch (Exception ex)
                {
                    node.NodeError = true;
                    node.NodeErrorText += ex.Message;                        
                    validationErrors.AppendLine(ex.Message);
                }
            }

            foreach (Variable item in this.Variables)
            {
                try
                {
                    item.Validate();
                }
                catch (Exception ex)
                {
                    // Variable failures are only added to the message text; no variable carries an
                    // error flag the way nodes do.
                    validationErrors.AppendLine(ex.Message);
                }
            }

            if (validationErrors.Length > 0)
            {
                // The header line goes in front only when there is at least one message, so a
                // valid routine returns without throwing.
                validationErrors.Insert(0, "Validation Errors \n");
                throw new Exception(validationErrors.ToString());
            }
        }
    }
}
