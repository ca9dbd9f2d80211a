/*
 * Stores where a node sits in the designer and how big it is, written as four XML attributes. The
 * expandable converter lets a property grid show X, Y, Width and Height as sub-fields; a new
 * layout starts at 0,0 with a size of 200 by 100.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    [TypeConverter(typeof (ExpandableObjectConverter))]
    [XmlType]
    public class DesignerLayout
    {
        // ReSharper disable InconsistentNaming
        private int _x;
        private int _y;
        private int _width = 200;
        private int _height = 100;
        // ReSharper restore InconsistentNaming

        [XmlAttribute]
        public int X
        {
            get { return _x; }
            set { _x = value; }
        }

        [XmlAttribute]
        public int Y
        {
            get { return _y; }
            set { _y = value; }
        }

        [XmlAttribute]
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        [XmlAttribute]
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }
    }
}
