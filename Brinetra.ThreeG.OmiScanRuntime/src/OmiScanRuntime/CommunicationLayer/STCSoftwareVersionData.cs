/*
 * Wraps a software-version reply. ParseMessage builds a SoftwareVersionData payload from the
 * bytes, then classifies it as the first item, a body item or the last item of a list.
 * ListPosition exposes that classification, and Info passes on the payload's log text.
 */
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;
namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    using System.Collections.Generic;
    using Payload_Types;

    /// <summary>
    /// A STCSoftwareVersionData is the message that returns info about an SELLATIX unit's
    /// SW.
    /// </summary>
    public class STCSoftwareVersionData : STCBase, IListCommand, ILogScan
    {
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Initializes the STC's command.
        /// </remarks>
        public STCSoftwareVersionData()
        {
            Command = ScanToolSubCommand.SoftwareVersionData;
        }

        #endregion Constructor

        #region Methods

        #region IScanToolCommand

        /// <summary>
        /// Parses the message.
        /// </summary>
        /// <param name="messageBytes">The message bytes.</param>
        /// <returns>True is success else false.</returns>
        public override bool ParseMessage(List<byte> messageBytes)
        {
            Payload = new SoftwareVersionData(messageBytes);
            // Has to run after Payload is assigned, because it reads the fields of the new
            // payload.
            SetListProperties(Payload as SoftwareVersionData);
            return (Payload != null);
        }

        #endregion IScanToolCommand

        #endregion Methods

        #region IListCommand

        /// <summary>
        /// Stays Invalid until a message has been parsed.
        /// </summary>
        ListPositionType _listPosition = ListPositionType.Invalid;
        /// <summary>
        /// Gets the list position type.
        /// </summary>
        public ListPositionType ListPosition
        {
            get { return _listPosition; }
        }

        /// <summary>
        /// Both the application id and the application type equal to zero, with a description,
        /// marks the first item. Both non-zero with a description marks a body item. Both zero with
        /// no description marks the last item. Any mix falls through to Invalid, for example id 5
        /// with type 0, or id 5 and type 2 with no description.
        /// </summary>
        void SetListProperties(SoftwareVersionData svd)
        {

            var hasDescription = !string.IsNullOrEmpty(svd.Description);
            if (svd.ApplicationId == 0 && svd.ApplicationType == 0 && hasDescription)
            {
                _listPosition = ListPositionType.FirstItem;
                return;
            }
            if (svd.ApplicationId != 0 && svd.ApplicationType != 0 && hasDescription)
            {
                _listPosition = ListPositionType.BodyItem;
                return;
            }
            if (svd.ApplicationId == 0 && svd.ApplicationType == 0 && !hasDescription)
            {
                _listPosition = ListPositionType.LastItem;
                return;
            }
            _listPosition = ListPositionType.Invalid;
        }

        #endregion


        #region ILogScan

        public string Info
        {
            get
            {

                // Returns null when the payload is missing or does not implement ILogScan.
                var res = Payload as ILogScan;
                if (res != null)
                    return res.Info;

                return null;
            }
        }

        #endregion ILogScan
    }
}
