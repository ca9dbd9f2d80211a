using System;
using System.Xml.Serialization;
using System.Text;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes.Phrases;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// AuthorisationNode provides a Node type to support the authorisation request to
    /// add Bleed Valve event details to manage the diagnostic lifecycle.
    /// 
    /// The AuthorisationNode provides flow of control for design purposes and can initiate
    /// the 'Bleed Valves requested' event.
    /// 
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
    /// The transitions leaving the AuthorisationNode when the Exit Code is exectued are controlled by the
    /// Success, Fail and Timeout attributes of the node.
    /// </remarks>
    [XmlType()]
    public class AuthorisationNode : InfoFormNode
    {
        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorisationNode"/> class.
        /// </summary>
        public AuthorisationNode()
        {
        }
        #endregion
        #region Methods (2)

        /// <summary>
        /// Creates the user control.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public override IFormControl CreateUserControl(string title)
        {
            // The control is looked up by name, so this string has to match the registered form
            // control.
            IFormControl control = CreateFormControl("AuthorisationFormControl");
            control.InitialiseControl(this, title);
            return control;
        }
        /// <summary>
        /// Clones the node.
        /// </summary>
        /// <param name="selectedNode">The selected node.</param>
        /// <param name="newNode">The new node.</param>
        /// <returns></returns>
        public override Node CloneNode(Node selectedNode, Node newNode)
        {
            AuthorisationNode sn = selectedNode as AuthorisationNode;
            AuthorisationNode nn = newNode as AuthorisationNode;
            
            // need to clone the current nodes base class.
            nn = base.CloneNode(sn, nn) as AuthorisationNode;

            return nn;
        }

        /// <summary>
        /// This method will validate the node against a predefined set of validation criteria
        /// in order to ensure that the state of the node is correct prior to validation.
        /// </summary>
        public override void Validate()
        {
            // Nothing is appended here, so only exceptions from base validation reach the catch
            // block.
            StringBuilder errorString = new StringBuilder();
            try
            {
                base.Validate();
                
                if (errorString.Length > 0)
                {
                    throw new Exception(errorString.ToString());
                }
            }
            catch (Exception actualException)
            {
                
                // Any base message is prefixed with the node name so the failing node can be
                // identified.
                if (actualException.Message != errorString.ToString())
                {
                    throw new Exception(String.Format("Error {0}:{1} ", NodeName, actualException.Message) + errorString.ToString());
                }
                else
                {
                    throw new Exception(String.Format("Error {0}:{1} ", NodeName, actualException.Message));
                }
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
            return base.ToString();
        }

        /// <summary>
        /// Clone functionality for creating copies of the current instance.
        /// Returns a new instance of the Node in a generic format.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // A fresh instance is passed so the base clone copies into the correct derived type.
            return CloneNode(this, new AuthorisationNode());
        }
        #endregion
    }
}
