/*
 * A form node that adds no state of its own: it asks the form-control factory for the
 * LearnDataFormNodeControl type and puts its node name in front of validation errors.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Security.Cryptography;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    [XmlType]
    public class LearnDataFormNode : InfoFormNode
    {
        #region -- Fields --        
        #endregion -- Fields --

        #region -- Ctor --

        public LearnDataFormNode()
        {
        }

        #endregion -- Ctor --

        /// <summary>
        /// Gets the control from the shared CreateFormControl helper using a fixed key, then passes
        /// it this node and the title so the control can bind to the node.
        /// </summary>
        public override IFormControl CreateUserControl(string title)
        {

            IFormControl control = CreateFormControl("LearnDataFormNodeControl");
            control.InitialiseControl(this, title);
            return control;
        }

        #region -- Methoeds --
        /// <summary>
        /// Adds no fields, so cloning is just the base chain copying inherited data into newNode.
        /// </summary>
        public override Node CloneNode(Node selectedNode, Node newNode)
        {
            LearnDataFormNode node = selectedNode as LearnDataFormNode;
            LearnDataFormNode clonedNode = newNode as LearnDataFormNode;

            clonedNode = base.CloneNode(node, clonedNode) as LearnDataFormNode;
            return clonedNode;
        }
        #endregion

        #region -- Local event handlers --      
       
        #endregion -- Local event handlers --

        #region -- Properties -- 
       
        #endregion -- Properties --

        #region -- Methods --        
        #endregion -- Methods --

        #region -- Validate --

        /// <summary>
        /// errorBuilder is never filled here, so any failure comes from base.Validate and is thrown
        /// again with a prefix; a node named Step1 gives "Error Step1:" before the base message.
        /// </summary>
        public override void Validate()
        {
            StringBuilder errorBuilder = new StringBuilder();
            
            try
            {
                base.Validate();

                if (errorBuilder.Length > 0)
                    throw new Exception(errorBuilder.ToString());
            }
            catch (Exception ex)
            {
                // Since errorBuilder is empty, both branches give the same text.
                if (ex.Message != errorBuilder.ToString())
                    throw new Exception(string.Format("Error {0}:{1} ", NodeName, ex.Message)
                        + errorBuilder.ToString());

                throw new Exception(string.Format("Error {0}:{1} ", NodeName, ex.Message));
            }
        }

        #endregion -- Validate --

        #region -- Debug --

        /// <summary>
        /// Adds nothing to the inherited text, which ends with the sub-heading phrase.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
        /// <summary>
        /// Passes a new LearnDataFormNode as the target so each CloneNode override's cast to its
        /// own type succeeds.
        /// </summary>
        public override object Clone()
        {
            return this.CloneNode(this, new LearnDataFormNode());
        }
        #endregion -- Debug --


    }
}
