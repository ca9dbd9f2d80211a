/*
 * Base class for guided-routine form nodes that carry a sub-heading and a note as display strings,
 * both created with the node so they start out non-null. Subclasses build their on-screen control
 * through CreateUserControl, usually with CreateFormControl, which loads an assembly named in
 * configuration and creates a control by type name. Validate checks that both display strings
 * resolved to a phrase and that their placeholder braces match the variable names. CloneNode lets
 * the base copy shared node data first, then gives the copy its own sub-heading and note.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes.Phrases;
using System.Xml.Serialization;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes;
using System.ComponentModel;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    [XmlType]
    public abstract class FormNode : Node
    {
        #region -- Fields --

        /// <summary>
        /// Created here so Validate, ToString and CloneNode can dereference it without a null
        /// check, though the setter will accept null.
        /// </summary>
        private Note _note = new Note();

        private DisplayString _subHeadingText = new DisplayString();        

        #endregion -- Fields --

        #region -- Ctor --

        public FormNode()
        {
        }

        #endregion -- Ctor --

        /// <summary>
        /// Each concrete form returns its own control, and the title is passed on to that control's
        /// initialisation.
        /// </summary>
        public abstract IFormControl CreateUserControl(string title);

        #region -- Events --

        /// <summary>
        /// Raised only through FireCommsUpdate; because it is virtual, a subclass may override how
        /// handlers are added and removed.
        /// </summary>
        public virtual event EventHandler<UpdateArgs> UpdateCommsEvent;

        #endregion -- Events --

        #region -- Properties -- 

        [TypeConverter(typeof(ExpandableObjectConverter)), Category("FormInfo (c) Note")]
        public Note Note
        {
            get { return _note; }
            set { _note = value; }
        }

        [XmlElement, TypeConverter(typeof(ExpandableObjectConverter)), Category("FormInfo (a) SubHeading")]
        public virtual DisplayString SubHeadingText
        {
            get { return _subHeadingText; }
            set { _subHeadingText = value; }
        }
        #endregion -- Properties --
       
        #region -- Methods ---

        /// <summary>
        /// Puts the resolved sub-heading text on a new line after the base text; a null
        /// PhraseString adds nothing.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + "\n" + _subHeadingText.PhraseString;
        }

        /// <summary>
        /// Counts every '{' and every '}' and compares them with variableNames; for example, "Press
        /// {a} then {b}" gives 2 and 2, so exactly two names are required. A null string skips all
        /// checks. Any mismatch throws instead of returning false, so the method only ever returns
        /// true.
        /// </summary>
        public bool ValidateDisplayString(string displayString, List<string> variableNames)
        {
            int startTagCount = 0;
            int endTagCount = 0;

            string tempString = displayString;
        	if(displayString != null)
        	{
	            // Each pass drops everything up to and including the next '{', so the loop ends
	            // once none are left.
	            while (displayString.IndexOf("{") >= 0)
	            {
	                int place = displayString.Trim().IndexOf("{");
	                displayString = displayString.Trim().Remove(0, place + 1);
	                startTagCount++;
	            }
	
	
	            // The first loop used up the text, so the original is restored before the '}'
	            // count.
	            displayString = tempString;
	
	            while (displayString.IndexOf("}") >= 0)
	            {
	                int place = displayString.Trim().IndexOf("}");
	                displayString = displayString.Trim().Remove(0, place + 1);
	                endTagCount++;
	            }
	
	            if (startTagCount > endTagCount)
	            {
	                throw new Exception("Missing variable end tag (}) round the variable name.");
	            }
	            else if (startTagCount < endTagCount)
	            {
	                throw new Exception("Missing variable start tag ({@) round the variable name.");
	            }
	            else if (startTagCount == endTagCount && endTagCount > 0)
	            {
	                // This check runs only when braces exist, so text without placeholders passes
	                // whatever variableNames holds.
	                if (startTagCount != variableNames.Count || endTagCount != variableNames.Count)
	                {
	                    throw new Exception("Number of placeholders do not match number of variables");
	                }
	            }
        	}
            return true;
        }
        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        public void FireCommsUpdate(UpdateArgs args)
        {
            if (UpdateCommsEvent != null)
            {
                UpdateCommsEvent(this, args);
            }
        }
        /// <summary>
        /// After the base copy, the sub-heading and note are replaced with clones so that editing
        /// the copy leaves the source unchanged.
        /// </summary>
        public override Node CloneNode(Node selectedNode, Node newNode)
        {
            FormNode node = selectedNode as FormNode;
            FormNode clonedNode = newNode as FormNode;
            clonedNode = base.CloneNode(node, clonedNode) as FormNode;
            clonedNode.SubHeadingText = node.SubHeadingText.Clone() as DisplayString;
            clonedNode.Note = node.Note.Clone() as Note;
            return clonedNode;
        }
        #endregion methods

        #region -- Validate --

        /// <summary>
        /// Missing-phrase errors are collected instead of thrown at once, so a later brace or base
        /// failure can report them as well.
        /// </summary>
        public override void Validate()
        {
            StringBuilder errorBuilder = new StringBuilder();

            try
            {
                if (_subHeadingText.PhraseString == null)
                    errorBuilder.AppendLine("SubHeading Error: no phrase for phrase ID: " + _subHeadingText.PhraseMnemonic);
                ValidateDisplayString(_subHeadingText.PhraseString, _subHeadingText.VariableNames);
                if (_note.PhraseString == null)
                    errorBuilder.AppendLine("Note Error: no phrase for phrase ID: " + _note.PhraseMnemonic);
                ValidateDisplayString(_note.PhraseString, _note.VariableNames);
                base.Validate();


                // Reached only if nothing threw; the catch recognises this exception because its
                // message equals the collected text.
                if (errorBuilder.Length > 0)
                    throw new Exception(errorBuilder.ToString());
            }
            catch (Exception ex)
            {
                // A different message means ValidateDisplayString or base.Validate threw, so the
                // collected errors are appended to it. In every case a plain Exception replaces
                // the original one.
                if (ex.Message != errorBuilder.ToString())
                    throw new Exception(string.Format("{0} ", ex.Message) + errorBuilder.ToString());

                throw new Exception(string.Format("{0} ", ex.Message));
            }
        }

        #endregion -- Validate --

        #region -- Protected Methods --

        /// <summary>
        /// type is a key that GuidedRoutineFrameworkConfig maps to a type name. The 'as' cast gives
        /// null if CreateInstance finds no such type or the object is not an IFormControl.
        /// </summary>
        protected IFormControl CreateFormControl(string type)
        {
            string assembly = GuidedRoutineFrameworkConfig.FormControlAssembly();
            string formControl = GuidedRoutineFrameworkConfig.FormControl(type);

            Assembly optAssembly = Assembly.LoadFrom(assembly);
            return optAssembly.CreateInstance(formControl) as IFormControl;
        }

        #endregion -- Protected Methods --
    }
}
