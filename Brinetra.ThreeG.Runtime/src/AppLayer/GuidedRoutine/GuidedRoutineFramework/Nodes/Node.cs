/*
 * Represents a routine step whose ways out are an ordered list of branches. ExitNode checks the
 * branches in list order and raises GotoNode with the target Id of the first one that is taken, so
 * list order is priority. Validate hands each branch its own check. Copies are built by CloneNode,
 * which fills a fresh instance (subclasses pass one of their own type) with this level's fields
 * and re-parented branch clones. CompareTo orders nodes by Id alone, and Dispose drops every
 * GotoNode subscriber.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes.Branches;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// One step of a guided routine. Nodes are ordered and found by Id; leaving a node follows the
    /// first of its branches whose condition holds and raises GotoNode with that branch's target.
    /// </summary>
    [XmlType]
    [DebuggerDisplay("Node ID:{Id}")]
    public class Node : IComparable<Node>, ICloneable, IDisposable, IValidate
    {
        /// <summary>
        /// The key that nodes are sorted and compared by. StartNode sets it to 0 and StopNode to
        /// int.MaxValue.
        /// </summary>
        private int _id;
        private string _nodeName = string.Empty;
        private BranchCollection _branches = new BranchCollection();
        private DesignerLayout _layout = new DesignerLayout();
        /// <summary>
        /// The owning routine. Branch.IsTaken reaches the routine's variables through
        /// Parent.Parent, so this must be set before any branch with a non-empty condition is
        /// evaluated.
        /// </summary>
        private GuidedRoutine _parent;
        protected Guid _ecuId;

        /// <summary>
        /// Raised with the NextNodeId of the chosen branch; whatever handles it does the actual
        /// move.
        /// </summary>
        public event JumpToNodeDelegate GotoNode;

        [XmlAttribute]
        [ReadOnly(true)]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlAttribute]
        public string NodeName
        {
            get { return _nodeName; }
            set { _nodeName = value; }
        }

        [XmlArray]
        [XmlArrayItem("Branch", typeof(Branch))]
        [Browsable(false)]
        public BranchCollection Branches
        {
            get { return _branches; }
            set { _branches = value; }
        }

        [Browsable(false)]
        public DesignerLayout Layout
        {
            get { return _layout; }
            set { _layout = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public virtual GuidedRoutine Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Runtime state only: it is not serialised and CloneNode does not copy it.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool NodeError { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public string NodeErrorText { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public Guid EcuId
        {
            get { return _ecuId; }
            set { _ecuId = value; }
        }

        /// <summary>
        /// Leaves the node through the first branch whose condition is true (an empty condition
        /// always is). A node without such a branch stays where it is.
        /// </summary>
        public void ExitNode()
        {
            // Example: the branches are [x>1 → 5, empty → 7] and x is 0. The first condition is
            // false, the empty one is taken, and GotoNode(7) is raised.
            foreach (Branch branch in _branches)
            {
                if (branch.IsTaken())
                {
                    // Taken into a local so that a handler list cleared between the null check and
                    // the call (as Dispose does) is not invoked as null.
                    JumpToNodeDelegate gotoNode = GotoNode;
                    if (gotoNode != null)
                    {
                        gotoNode(branch.NextNodeId);
                    }
                    // Returns even when nobody is subscribed, so conditions after the first taken
                    // branch are never evaluated.
                    return;
                }
            }
        }

        /// <summary>
        /// Validate runs each branch's check in list order. Branch.Validate evaluates every
        /// non-empty condition that does not mention $Sleep, so the routine's variables must
        /// already be reachable.
        /// </summary>
        public virtual void Validate()
        {
            foreach (Branch branch in _branches)
            {
                branch.Validate();
            }
        }

        /// <summary>
        /// Copies this level's fields from selectedNode into newNode and returns newNode.
        /// </summary>
        public virtual Node CloneNode(Node selectedNode, Node newNode)
        {
            // CloneNode copies Id, name, parent, layout and branches. NodeError, NodeErrorText and
            // EcuId stay at the new node's own values.
            newNode.Id = selectedNode.Id;
            newNode.NodeName = selectedNode.NodeName;
            // Parent is shared by reference, so the copy belongs to the same routine as the
            // original.
            newNode.Parent = selectedNode.Parent;
            // A new layout object, so moving the copy does not move the original.
            newNode.Layout = new DesignerLayout
            {
                X = selectedNode.Layout.X,
                Y = selectedNode.Layout.Y,
                Width = selectedNode.Layout.Width,
                Height = selectedNode.Layout.Height
            };
            // Branches are added to whatever newNode already holds; a fresh instance starts with
            // none. Each clone is re-pointed at newNode so its condition resolves through the
            // copy.
            foreach (Branch branch in selectedNode.Branches)
            {
                Branch copy = branch.Clone() as Branch;
                copy.Parent = newNode;
                newNode.Branches.Add(copy);
            }
            return newNode;
        }

        public virtual object Clone()
        {
            // Subclasses override this and pass an instance of their own type, so the copy keeps
            // its concrete class.
            return CloneNode(this, new Node());
        }

        public virtual void Dispose()
        {
            // Removes every subscriber, so a disposed node raises no more jumps and no longer
            // holds its handlers.
            GotoNode = null;
        }

        public int CompareTo(Node other)
        {
            // A null node sorts before every node; equal Ids compare as 0.
            return other == null ? 1 : _id.CompareTo(other.Id);
        }

        public override string ToString()
        {
            // Example: Id 12 with name "Check fuel" gives "12 Check fuel".
            return string.Format("{0} {1}", _id, _nodeName);
        }
    }
}
