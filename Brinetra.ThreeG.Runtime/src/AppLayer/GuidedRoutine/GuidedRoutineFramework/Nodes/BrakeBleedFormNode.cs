using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes.Phrases;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// BrakeBleedNode provides a Node type to support the ability to instruct 
    /// the User to follow BrakeBleed intructions in order
    /// 
    /// The BrakeBleedNode provides flow of control for design purposes and can initiate
    /// the 'Bleed Valve Opened' and 'Bleed Valve Closed' events.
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
    /// The transitions leaving the BrakeBleedFormNode when the Exit Code is exectued are controlled by the
    /// Success, Fail and Timeout attributes of the node.
    /// </remarks>
    [XmlType()]
    public class BrakeBleedFormNode : InfoFormNode
    {
        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="BrakeBleedFormNode"/> class.
        /// </summary>
        public BrakeBleedFormNode()
        {
        }
        #endregion
        #region Methods (1)

        /// <summary>
        /// Creates the user control.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public override IFormControl CreateUserControl(string title)
        {
            // The control name must match the registered brake bleed control; the node has no
            // validation of its own.
            IFormControl control = CreateFormControl("BrakeBleedNodeControl");
            control.InitialiseControl(this, title);
            return control;
        }
        #endregion
    }
}
