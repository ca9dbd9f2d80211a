using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// A form that shows a live reading: its comms service is read when the node starts (at once
    /// when AutoStart is set, else when its form asks) and each reading is passed to the form
    /// through UpdateCommsEvent.
    /// </summary>
    [XmlType]
    public class LiveDataNode : CommsNode
    {
        [XmlAttribute]
        public bool AutoStart { get; set; }

        [XmlAttribute]
        public LiveDataDisplayType DisplayType { get; set; }

        [XmlAttribute]
        public LiveDataMonitorType MonitorType { get; set; }

        public void StartReadingItems()
        {
            DoComms();
            UpdateArgs args = new UpdateArgs();
            args.Id = Id;
            args.Service = Service;
            args.InError = Parent.Variables["@ErrorOccurred"].Value == true.ToString();
            FireCommsUpdate(args);
        }
    }
}
