/*
 * Holds a manufacturer's application id and ECU id, built either directly or from a reply of
 * exactly six bytes; any other length leaves both at zero.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class ManufacturersId
    {
        #region Parse Constants

        //size is AK2 (2), subcmd (1) and appId +2bytes for ecuId (3)
        private const int _msgSize = 6;

        private const int _appIdIdx = 3;
        private const int _ecuIdLsbIdx = 4;
        private const int _ecuIdMsbIdx = 5;

        #endregion Parse Constants

        #region Public Members

        public int AppId { get; set; }
        public int EcuId { get; set; }

        #endregion Public members

        #region Constructor
        public ManufacturersId(List<byte> messageBytes)
        {
            AppId = 0;
            EcuId = 0;

            if (messageBytes.Count == _msgSize)
            {
                AppId = messageBytes[_appIdIdx];
                // The high byte is at index 5 and the low byte at index 4, so 0x10 at index 4 and
                // 0x04 at index 5 give 1024 + 16 = 1040.
                EcuId = messageBytes[_ecuIdMsbIdx] * 256; //If MsBbyte = 4, then first part of ECUid is 4 * (FF + 1) = 1024)
                EcuId += messageBytes[_ecuIdLsbIdx];
            }
        }

        public ManufacturersId(int AppId, int EcuId)
        {
            this.AppId = AppId;
            this.EcuId = EcuId;
        }
        #endregion Constructor
    }
}
