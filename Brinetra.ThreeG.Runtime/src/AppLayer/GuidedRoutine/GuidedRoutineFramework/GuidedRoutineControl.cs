/*
 * Runs a guided routine as a wizard inside a docked user control. LaunchWizard stores the routine,
 * sizes four optional margin panels from controls in a configured assembly, then shows node 0.
 * DisplayNode looks a node up by ID, moves the single jump delegate onto it, replaces the body
 * panel's control for form nodes, and then hands the node to ProcessFormNode. ProcessFormNode runs
 * action nodes and either exits them or jumps to node Int32.MaxValue after an error. A node that
 * raises GotoNode re-enters DisplayNode, and a form control that raises Close is relayed through
 * this control's own Close event.
 */
using ComponentFactory.Krypton.Toolkit;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
{
    public class GuidedRoutineControl : UserControl, IGuidedRoutineControl
    {
        private Container components;
        
        protected TableLayoutPanel controlTableLayout;
        protected KryptonPanel panelBody;
        protected KryptonPanel panelMarginL;
        protected KryptonPanel panelMarginR;
        protected KryptonPanel panelMarginT;
        protected KryptonPanel panelMarginB;

        private bool ExitOnCommsError = true;

        /// <summary>
        /// -1 means no form is displayed yet. Comparing node IDs against this lets a revisit of the
        /// same form node keep its existing control instead of rebuilding it.
        /// </summary>
        private int _currentlydisplayedNodeId = -1;
        
        IDBData _database = DBData.Instance;

        /// <summary>
        /// This empty routine is only a default; LaunchWizard replaces it before any node is looked
        /// up.
        /// </summary>
        GuidedRoutine _guidedRoutine = new GuidedRoutine();
        /// <summary>
        /// One delegate instance is kept so that the -= in DisplayNode removes exactly the
        /// subscription that the earlier += added.
        /// </summary>
        private JumpToNodeDelegate _jumpToNodeDelegate;

        /// <summary>
        /// The node that currently holds the jump delegate subscription, or null before the first
        /// DisplayNode.
        /// </summary>
        Node _currentNode;

        public event EventHandler Close;
                
        Guid _ecuId;
        /// <summary>
        /// The value is copied onto each node as it is displayed, so a change only reaches nodes
        /// shown after it.
        /// </summary>
        public virtual Guid EcuId
        {
            get { return _ecuId; }
            set { _ecuId = value; }
        }
        
        public GuidedRoutineControl()
        {
            InitializeComponent();

            this.Dock = DockStyle.Fill;

            _ecuId = Guid.Empty;
            _jumpToNodeDelegate = new JumpToNodeDelegate(formNode_GotoNode);

            // TryParse writes false when it fails, for example when the setting is missing. The
            // reset below restores true as the default in that case.
            if (!Boolean.TryParse(ConfigurationManager.AppSettings["ExitOnCommsError"], out ExitOnCommsError))
            {
                ExitOnCommsError = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code - Do not modify
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.controlTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.panelBody = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.panelMarginL = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.panelMarginR = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.panelMarginT = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.panelMarginB = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.controlTableLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelBody)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelMarginL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelMarginR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelMarginT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelMarginB)).BeginInit();
            this.SuspendLayout();
            // 
            // controlTableLayout
            // 
            this.controlTableLayout.BackColor = System.Drawing.Color.Transparent;
            this.controlTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.controlTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.controlTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.controlTableLayout.Controls.Add(this.panelBody, 1, 1);
            this.controlTableLayout.Controls.Add(this.panelMarginL, 0, 0);
            this.controlTableLayout.Controls.Add(this.panelMarginR, 2, 0);
            this.controlTableLayout.Controls.Add(this.panelMarginT, 1, 0);
            this.controlTableLayout.Controls.Add(this.panelMarginB, 1, 2);
            this.controlTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlTableLayout.Location = new System.Drawing.Point(0, 0);
            this.controlTableLayout.Margin = new System.Windows.Forms.Padding(0);
            this.controlTableLayout.Name = "controlTableLayout";
            this.controlTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.controlTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.controlTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.controlTableLayout.Size = new System.Drawing.Size(811, 519);
            this.controlTableLayout.TabIndex = 24;
            // 
            // panelBody
            // 
            this.panelBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBody.Location = new System.Drawing.Point(25, 25);
            this.panelBody.Margin = new System.Windows.Forms.Padding(0);
            this.panelBody.Name = "panelBody";
            this.panelBody.Size = new System.Drawing.Size(761, 469);
            this.panelBody.StateCommon.Color1 = System.Drawing.Color.Transparent;
            this.panelBody.TabIndex = 0;
            // 
            // panelMarginL
            // 
            this.panelMarginL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMarginL.Location = new System.Drawing.Point(0, 0);
            this.panelMarginL.Margin = new System.Windows.Forms.Padding(0);
            this.panelMarginL.Name = "panelMarginL";
            this.controlTableLayout.SetRowSpan(this.panelMarginL, 3);
            this.panelMarginL.Size = new System.Drawing.Size(25, 519);
            this.panelMarginL.StateCommon.Color1 = System.Drawing.Color.Transparent;
            this.panelMarginL.TabIndex = 0;
            // 
            // panelMarginR
            // 
            this.panelMarginR.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMarginR.Location = new System.Drawing.Point(786, 0);
            this.panelMarginR.Margin = new System.Windows.Forms.Padding(0);
            this.panelMarginR.Name = "panelMarginR";
            this.controlTableLayout.SetRowSpan(this.panelMarginR, 3);
            this.panelMarginR.Size = new System.Drawing.Size(25, 519);
            this.panelMarginR.StateCommon.Color1 = System.Drawing.Color.Transparent;
            this.panelMarginR.TabIndex = 1;
            // 
            // panelMarginT
            // 
            this.panelMarginT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMarginT.Location = new System.Drawing.Point(25, 0);
            this.panelMarginT.Margin = new System.Windows.Forms.Padding(0);
            this.panelMarginT.Name = "panelMarginT";
            this.panelMarginT.Size = new System.Drawing.Size(761, 25);
            this.panelMarginT.StateCommon.Color1 = System.Drawing.Color.Transparent;
            this.panelMarginT.TabIndex = 2;
            // 
            // panelMarginB
            // 
            this.panelMarginB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMarginB.Location = new System.Drawing.Point(25, 494);
            this.panelMarginB.Margin = new System.Windows.Forms.Padding(0);
            this.panelMarginB.Name = "panelMarginB";
            this.panelMarginB.Size = new System.Drawing.Size(761, 25);
            this.panelMarginB.StateCommon.Color1 = System.Drawing.Color.Transparent;
            this.panelMarginB.TabIndex = 3;
            // 
            // GuidedRoutineControl
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.controlTableLayout);
            this.Font = new System.Drawing.Font("Arial", 11.75F);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "GuidedRoutineControl";
            this.Size = new System.Drawing.Size(811, 519);
            this.controlTableLayout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelBody)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelMarginL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelMarginR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelMarginT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelMarginB)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion  

        /// <summary>
        /// Called to commence the wizard
        /// </summary>
        /// <param name="guidedRoutine"></param>
        public void LaunchWizard(GuidedRoutine guidedRoutine)
        {
            // Must be set before DisplayNode, which looks nodes up in this routine.
            _guidedRoutine = guidedRoutine;

            MarginPanelLoad();
            // Node 0 is the entry point of every routine.
            DisplayNode(0);
        }

        /// <summary>
        /// Determines if a custom margin is being used and loads it.
        /// </summary>
        protected void MarginPanelLoad()
        {
            string marginControlAssembly = string.Empty;
            string[] marginControl;
            int marginControlSize;
            // The panels are filled in the order L, T, B, R, so indexes 0..3 match the IDs that
            // MarginControlSize and MarginControlUpdate expect: 0 and 3 are columns, 1 and 2 are
            // rows.
            KryptonPanel[] marginPanel = new KryptonPanel[4];

            controlTableLayout.SuspendLayout();
            this.SuspendLayout();

            // build a lookup array to easily iterate through 
            // the panels and handle them simultaneously
            marginPanel[0] = panelMarginL;
            marginPanel[1] = panelMarginT;
            marginPanel[2] = panelMarginB;
            marginPanel[3] = panelMarginR;

            // An empty assembly path means no custom margins, and the else branch then collapses
            // all four panels to zero.
            marginControlAssembly = GuidedRoutineFrameworkConfig.MarginControlAssembly();
            if (marginControlAssembly != string.Empty)
            {
                Assembly controlAssembly = Assembly.LoadFrom(marginControlAssembly);
                // The array is indexed 0..3 in the same L, T, B, R order, so it needs at least
                // four entries.
                marginControl = GuidedRoutineFrameworkConfig.MarginControl();

                // iterate through the lookup arrays
                for (int marginId = 0; marginId <= 3; marginId++)
                {
                    // Reset for each margin so that a skipped or failed margin ends up at size 0
                    // and is hidden.
                    marginControlSize = 0;

                    // if there is a control to use for the given margin
                    // ( a margin can contain an empty string which means "skip" )
                    if (marginControl[marginId] != string.Empty)
                    {
                        // Exceptions from creating or attaching the control are swallowed. The
                        // size then stays 0, and the margin is hidden instead of stopping the
                        // launch.
                        try
                        {
                            Control Control = MarginControlCreate(controlAssembly, marginControl[marginId]);
                            marginPanel[marginId].Controls.Add(Control);
                            marginPanel[marginId].Margin = Control.Margin;
                            marginControlSize = MarginControlSize(marginId, Control);
                        }
                        catch
                        {
                        }
                    }

                    // Runs whether or not a control was attached, so every margin gets an explicit
                    // size.
                    MarginControlUpdate(marginId, marginPanel[marginId], marginControlSize);
                }
            }
            else
            {
                // hide all margin panels
                for (int marginId = 0; marginId <= 3; marginId++)
                {
                    MarginControlUpdate(marginId, marginPanel[marginId], 0);
                }
            }

            // Passing true performs layout at once with the replaced column and row styles.
            controlTableLayout.ResumeLayout(true);
            this.ResumeLayout(true);
        }

        protected Control MarginControlCreate(Assembly assembly, string typeName)
        {
            // Uses the type's parameterless constructor with a case-insensitive type name. The
            // result is null if the type isn't found or isn't a Control.
            return assembly.CreateInstance(typeName, true) as Control;
        }

        /// <summary>
        /// The margin's thickness is taken from the side of the hosted control's Margin that
        /// matches the panel. For example, a left control with Margin.Left = 40 makes column 0 40
        /// pixels wide.
        /// </summary>
        protected int MarginControlSize(int marginId, Control control)
        {
            int marginSize = 0;

            switch (marginId)
            {
                case 0:
                    marginSize = control.Margin.Left;
                    break;
                case 3:
                    marginSize = control.Margin.Right;
                    break;
                case 1:
                    marginSize = control.Margin.Top;
                    break;
                case 2:
                    marginSize = control.Margin.Bottom;
                    break;
            }

            return marginSize;
        }

        /// <summary>
        /// Replaces the whole style of the panel's own column or row. The left panel is in column 0
        /// and the right in column 2, while the top is in row 0 and the bottom in row 2. With size
        /// 0 the track becomes 0 pixels and the panel is hidden, so the body's 100% track takes all
        /// the space.
        /// </summary>
        protected void MarginControlUpdate(int marginId, KryptonPanel panel, int size)
        {
            // if showing a margin on the left or right, update the column metrics on the header
            if (marginId == 0 || marginId == 3 /* Left or Right */)
            {
                ColumnStyle CSnew = new ColumnStyle(SizeType.Absolute, size);
                this.controlTableLayout.ColumnStyles[this.controlTableLayout.GetColumn(panel)] = CSnew;
            }
            // if showing a margin at the top or bottom, update the row metrics
            else
            {
                RowStyle RSnew = new RowStyle(SizeType.Absolute, size);
                this.controlTableLayout.RowStyles[this.controlTableLayout.GetRow(panel)] = RSnew;
            }

            // if the margin size is set to zero, hide the panel
            if (size > 0)
            {
                panel.Show();
            }
            else
            {
                panel.Hide();
            }
        }

        /// <summary>
        /// Exposes the body panel's Margin, meaning its spacing inside its table cell, and not its
        /// Padding.
        /// </summary>
        public Padding PanelPadding
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.panelBody.Margin; }
            [System.Diagnostics.DebuggerStepThrough]
            set { this.panelBody.Margin = value; }
        }

        protected void DisplayNode(int nodeID)
        {
            // Node events may be raised off the UI thread. Invoke runs the same call synchronously
            // on the UI thread before any control is touched.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { DisplayNode(nodeID); }));
                return;
            }

            LoggerSingleton.Instance.DebugFormat("About to move to node {0}", nodeID);
            

            // if something is already bound to the node delegate, unbind it
            if (_currentNode != null)
            {
                // Unsubscribing stops an old node from moving the wizard after it is no longer
                // current.
                _currentNode.GotoNode -= _jumpToNodeDelegate;
            }

            Node findNode = _guidedRoutine.FindNode(nodeID);

            findNode.GotoNode += _jumpToNodeDelegate;
            findNode.EcuId = _ecuId;

            _currentNode = findNode;

            // Log node move.
            LoggerSingleton.Instance.InfoFormat("Moving to {0} node {1} {2}", findNode.GetType().Name, nodeID, findNode.NodeName);

            // if this node needs to be rendered as a form,
            if (findNode is FormNode && nodeID != _currentlydisplayedNodeId)
            {
                // if a node is already displayed, remove it
                if (panelBody.Controls.Count > 0 && !(findNode is AssignmentNode))
                {
                    // Each control is disposed before Clear, because Clear only detaches controls
                    // from the panel.
                    foreach (Control ctrl in panelBody.Controls)
                    {
                        ctrl.Dispose();
                    }
                    panelBody.Controls.Clear();
                }
                if (!(findNode is AssignmentNode))
                {
                    // The form control is given the routine's name phrase string.
                    IFormControl ctrl = (findNode as FormNode).CreateUserControl(_guidedRoutine.GuidedRoutineName.PhraseString);
                    // A form that closes ends the whole wizard through OnClose.
                    ctrl.Close += new EventHandler(formNode_Close);
                    this.panelBody.Controls.Add((Control)ctrl);
                    ((Control)ctrl).Dock = DockStyle.Fill;
                    // force the new control to render
                    ctrl.Refresh();
                    _currentlydisplayedNodeId = nodeID;
                }
                else
                {
                    //SubHeadingText is only nulled the first time an assignment node is traversed
                    AssignmentNode assignment = findNode as AssignmentNode;
                    // An assignment node with a non-empty subheading mnemonic still clears the
                    // body, even though it adds no control of its own.
                    if (assignment.SubHeadingText != null && assignment.SubHeadingText.PhraseMnemonic != "")
                    {
                        // if a node is already displayed, remove it
                        foreach (Control ctrl in panelBody.Controls)
                        {
                            ctrl.Dispose();
                        }
                        panelBody.Controls.Clear();
                    }
                }
            }

            // handle the node's content
            ProcessFormNode(findNode);
        }

        protected virtual void ProcessFormNode(Node node)
        {
            // Nodes that aren't form nodes are ignored here. Plain form nodes match none of the
            // branches below, so they wait for user input.
            if (!(node is FormNode)) return;

            if (node is AssignmentNode)
            {
                AssignmentNode assignmentNode = node as AssignmentNode;
                assignmentNode.Evaluate();
                assignmentNode.ExitNode();
            }
            else if (node is CommsNode)
            {
                CommsNode commsNode = node as CommsNode;
                // Only a routine that defines @ExitOnCommsError overrides the flag. Because the
                // TryParse result is ignored, a value that can't be parsed sets the flag to false.
                if (commsNode.Parent.Variables["@ExitOnCommsError"] != null) Boolean.TryParse(commsNode.Parent.Variables["@ExitOnCommsError"].Value, out ExitOnCommsError);
                commsNode.DoComms();
                // The error flag is stored as a string and compared with "True", which is what
                // true.ToString() gives. Unlike @ExitOnCommsError, @ErrorOccurred is read without
                // a null check, so the routine must define it.
                if (commsNode.Parent.Variables["@ErrorOccurred"].Value == true.ToString())
                {
                    if (ExitOnCommsError == true)
                    {
                        // Records failure before jumping to node Int32.MaxValue, the error exit
                        // used by every action branch.
                        commsNode.Parent.Variables["@GuidedRoutineSuccess"].Value = false.ToString();
                        DisplayNode(Int32.MaxValue);
                    }
                    else
                    {
                        // With ExitOnCommsError off, an error is treated like success and the node
                        // exits normally.
                        commsNode.ExitNode();
                    }

                }
                else
                {
                    commsNode.ExitNode();
                }
            }
            else if (node is CodeVehicleNode)
            {
                CodeVehicleNode CodeVehicleNode = node as CodeVehicleNode;
                // This branch doesn't reread @ExitOnCommsError, so it uses whatever value the
                // setting or an earlier comms or live data node left.
                CodeVehicleNode.DoCodeVehicle();
                if (CodeVehicleNode.Parent.Variables["@ErrorOccurred"].Value == true.ToString())
                {
                    if (ExitOnCommsError == true)
                    {
                        CodeVehicleNode.Parent.Variables["@GuidedRoutineSuccess"].Value = false.ToString();
                        DisplayNode(Int32.MaxValue);
                    }
                    else
                    {
                        CodeVehicleNode.ExitNode();
                    }
                }
                else
                {
                    CodeVehicleNode.ExitNode();
                }
            }
            else if (node is SpecialAppsNode)
            {
                SpecialAppsNode specialAppsNode = node as SpecialAppsNode;
                // Same error handling as the code vehicle branch, and it also relies on the last
                // stored ExitOnCommsError.
                specialAppsNode.DoSpecialApps();
                if (specialAppsNode.Parent.Variables["@ErrorOccurred"].Value == true.ToString())
                {
                    if (ExitOnCommsError == true)
                    {
                        specialAppsNode.Parent.Variables["@GuidedRoutineSuccess"].Value = false.ToString();
                        DisplayNode(Int32.MaxValue);
                    }
                    else
                    {
                        specialAppsNode.ExitNode();
                    }
                }
                else
                {
                    specialAppsNode.ExitNode();
                }
            }
            else if (node is LiveDataNode)
            {
                // live data node is a special node. it contains a form node and runs independently, firing events as data updates

                LiveDataNode liveData = node as LiveDataNode;
                if (liveData.Parent.Variables["@ExitOnCommsError"] != null) Boolean.TryParse(liveData.Parent.Variables["@ExitOnCommsError"].Value, out ExitOnCommsError);

                // A live data node without AutoStart does nothing here and is left for its form to
                // start.
                if (liveData.AutoStart)
                {
                    liveData.StartReadingItems();
                    // There is no ExitNode here: unless an error forces the exit jump, reading
                    // continues and the node stays current.
                    if (liveData.Parent.Variables["@ErrorOccurred"].Value == true.ToString() && ExitOnCommsError == true)
                    {
                        liveData.Parent.Variables["@GuidedRoutineSuccess"].Value = false.ToString();
                        DisplayNode(Int32.MaxValue);
                    }
                }
            }
        }

        #region Event Handlers
        private void formNode_GotoNode(int jumpNodeID)
        {
            // Target of the shared jump delegate. Every node-driven move goes through DisplayNode,
            // including its UI thread check.
            DisplayNode(jumpNodeID);
        }

        private void formNode_Close(object sender, EventArgs e)
        {
            OnClose();
        }


        private void OnClose()
        {
            LoggerSingleton.Instance.Info("Guided routine finished");

            // The null check covers the case where no one has subscribed to Close.
            if (Close != null)
            {
                Close(this, EventArgs.Empty);
            }
        }

        #endregion
    }

    /// <summary>
    /// Plain event data for one update. All fields keep their defaults (null, 0, false) until set.
    /// </summary>
    public class UpdateArgs : EventArgs
    {
        private DataTypes.Message _aCommand;
        private string _mnemonic;
        private string _service;
        private byte _value;
        private bool _inError;
        private int _id;

        public UpdateArgs()
        {
        }

        public DataTypes.Message ACommand
        {
            get { return _aCommand; }
            set { _aCommand = value; }
        }

        public string Mnemonic
        {
            get { return _mnemonic; }
            set { _mnemonic = value; }
        }

        public string Service
        {
            get { return _service; }
            set { _service = value; }
        }

        public byte Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public bool InError
        {
            get { return _inError; }
            set { _inError = value; }
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
