/*
 * Holds the text of one expression, written to and read from XML as a single attribute, together
 * with a link to a variables set that is left out of serialization; Clone makes a shallow copy and
 * ToString returns the text.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes;
using System.Drawing.Design;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework
{
    [XmlType]
    [Editor(@"Brinetra.Portal.GuidedRoutineEditor.PropertyEditors.ExpressionEditor, Brinetra.Portal.GuidedRoutineEditor.PropertyEditors",
        typeof(UITypeEditor))]
    public class Expression : ICloneable
    {
        Variables _variables;
        private string _expression = "";

        public Expression()
        { 
        }

        #region Serialised Properties
        [XmlAttribute]
        public string TheExpression
        { 
            get { return _expression; }
            set { _expression = value; }
        }
        #endregion

        #region Linked Variables
        [XmlIgnore]
        public Variables Variables
        {
            get { return _variables; }
            set { _variables = value; }
        }
        #endregion

        #region Constructors, copiers and destructors

        /// <summary>
        /// MemberwiseClone copies field values as they are, so the clone shares the same Variables
        /// instance as the original, while the immutable expression string needs no deeper copy.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public override string ToString()
        {
            return _expression;
        }
        #endregion
    }
}
