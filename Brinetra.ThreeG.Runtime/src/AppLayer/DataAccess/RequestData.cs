/*
 * Extends ReqData with a Message that is loaded from DBData on first read when a request id is
 * set.
 */
using System;
using Brinetra.ThreeG.DataTypes;
namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class RequestData : ReqData
    {
        protected Message msg;
        public RequestData()
        {
        }
        public RequestData(Guid requestId)
        {
            this.id = requestId;
        }


        public Message Msg
        {
            get
            {
                // A message given through the setter is returned as it is; otherwise a null msg
                // with a non-empty id triggers a lookup, and with Guid.Empty the result is null.
                if (msg == null && this.id != Guid.Empty)
                {
                    IDBData dBData = DBData.Instance;                    
                    this.msg = dBData.GetRequestData(this.id);
                }
                return msg;
            }
            set
            {
                this.msg = value;
            }
        }
    }
}
