/*
 * Holds the saved settings for one slider of a slider-bar form control (an id, a service name, a
 * description and a byte start value), together with a parent node and a free Tag object that are
 * not serialized.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml.Serialization;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// A slider bar user control element that contains options that can be given to slider bar user controls.
    /// </summary>
    [Serializable]
    [XmlType]
    public class SlideBarElement : IDisposable, IValidate
    {
        #region Private Variables

        private int _id;

        private string _service = string.Empty;

        private string _description = string.Empty;

        private byte _startValue;

        private Node _parent = null;

        /// <summary>
        /// Public field for data a caller attaches; XmlIgnore keeps it out of saved routines and
        /// Browsable(false) hides it from the property grid.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public object Tag;
        #endregion

        #region Constructors

        public SlideBarElement()
        {

        }
        #endregion

        #region Properties
        
        /// <summary>
        /// Hidden from the property grid and marked read-only there, but still written as an XML
        /// attribute.
        /// </summary>
        [XmlAttribute]
        [Browsable(false), ReadOnly(true)]
        public int Id
        {
            get { return _id;}
            set { _id = value; }

        }

        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        [Browsable(false)]
        public string Service
        {
            get { return _service; }
            set { _service = value; }
        }

        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        [Browsable(false)]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// A byte, so start values range from 0 to 255.
        /// </summary>
        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        public byte StartValue
        {
            get { return _startValue; }
            set { _startValue = value; }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Not serialized, so the owning node must be assigned again after loading.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Node Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        #endregion

        #region Methods

        public void Validate()
        {

        }

        /// <summary>
        /// Drops the references to the parent node and the Tag object; no other resources are
        /// released.
        /// </summary>
        public void Dispose()
        {
            this.Parent = null;
            this.Tag = null;
        }
        #endregion
    }
}
