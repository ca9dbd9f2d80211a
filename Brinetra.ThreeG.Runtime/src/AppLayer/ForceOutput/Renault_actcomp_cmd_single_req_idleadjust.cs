/*
 * Drives a tri-state idle adjustment through three decoded requests: decrement, increment and a
 * read request. UpdateValue compares the incoming bytes with the decrement and increment requests;
 * if neither matches, it selects the read request. The chosen bytes go into forceDataItem.Request.
 * Activate sends those bytes. After a matching decrement or increment reply it switches back to
 * the read request, so the next poll reads the adjusted value. A matching read reply is scaled
 * through liveItem into CurrentEcuValue, and any mismatch returns an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities.Conversion;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.AppLayer.ForceOutput
{
    class Renault_actcomp_cmd_single_req_idleadjust : Renault_actcomp_cmd_single_req
    {
        /// <summary>
        /// Selects which entry of requestInfo was placed in forceDataItem.Request, and so which
        /// expected reply Activate checks.
        /// </summary>
        protected RequestIndex currentIndex;
        protected Dictionary<RequestIndex, RequestResponseInfo> requestInfo;
        protected RequestIndex[] cmdValues;

        /// <summary>
        /// Scales the read request's reply into a value. While it is null, a matching read reply
        /// gives 0.0 and a DatalayerNoLiveData error.
        /// </summary>
        protected LiveDataItem liveItem = null;

        public enum RequestIndex
        {
            DECREMENT,
            INCREMENT,
            REQUEST
        }

        public Renault_actcomp_cmd_single_req_idleadjust(ComplexForceDataItem forceDataItem)
            : base(forceDataItem)
        {
            forceDataItem.ControlType = ForceDataItem.ForceDataControlType.TriState;
            this.DecodeRequestStructure(forceDataItem.ReqData);
        }

        protected override void Init()
        {
            // REQUEST is left out, so incoming bytes can never select the read request directly;
            // it is reached only as the fallback.
            cmdValues = new RequestIndex[] { RequestIndex.DECREMENT, RequestIndex.INCREMENT }; //only these can be activated by pressing the increment / decrement buttons...

            base.Init();
        }

        /// <summary>
        /// Decodes the Xml based request structure from the force data XML
        /// and converts to a coded structure the calling code will find easier to use
        /// </summary>
        /// <param name="request">The Xml request structure</param>
        protected override byte[] DecodeRequestStructure(ReqData request)
        {
            // Parameters are read in this order: child count, two integers, then the scaling XML
            // string. Children 0, 1 and 2 are then taken as decrement, increment and read, in that
            // order.
            List<string> pars = this.PreDecodeRequest(request);

            int parIdx = 0;
            int numChildren = ConvertUtil.ToInt32(pars[parIdx++]);

            ReqData[] childRequest = new ReqData[numChildren];

            for (int childIdx = 0; childIdx < numChildren; childIdx++)
            {
                throw new NotImplementedException("GetChildRequests appears not to be used.");
            }

            // These two conversions only move parIdx past two parameter positions; their results
            // are not stored.
            ConvertUtil.ToInt32(pars[parIdx++]);
            ConvertUtil.ToInt32(pars[parIdx++]);

            string scalingXml = pars[parIdx++];

            //then set this node info
            requestInfo = new Dictionary<RequestIndex, RequestResponseInfo>();

            byte[] rx, tx;
            tx = DecodeRequestStructure(childRequest[0], out rx);
            requestInfo[RequestIndex.DECREMENT] = new RequestResponseInfo("Decrement", tx, rx);

            tx = DecodeRequestStructure(childRequest[1], out rx);
            requestInfo[RequestIndex.INCREMENT] = new RequestResponseInfo("Increment", tx, rx);

            tx = DecodeRequestStructure(childRequest[2], out rx);
            requestInfo[RequestIndex.REQUEST] = new RequestResponseInfo("Request", tx, rx);

            return null;
        }

        public override void UpdateValue(byte[] newValue)
        {
            bool found = false;

            // The loop does not break, so if both requests matched, the later entry, INCREMENT,
            // would win.
            foreach (RequestIndex b in cmdValues)
            {
                if (this.compare(newValue, requestInfo[b].request))
                {
                    found = true;
                    this.currentIndex = b;
                }
            }
            if (!found)
            {
                // Any other bytes, including a copy of the read request itself, fall back to the
                // read request.
                this.currentIndex = RequestIndex.REQUEST;
            }
            // The chosen request is stored on the force data item so that Activate sends it.
            this.forceDataItem.Request = new Message(requestInfo[currentIndex].request);
        }

        public override Error Activate(Brinetra.ThreeG.DataTypes.ForceData.ServiceCallback serviceCallback)
        {
            Error error = null;
            // Nothing has been selected yet, so the poll does nothing and reports no error.
            if ((this.forceDataItem.Request == null) || (this.forceDataItem.Request.Length == 0))
            {
                return null;
            }
            byte[] rcvData;
            // A callback error is returned only when the reply still matches; a mismatching reply
            // replaces it with the generic mismatch error.
            error = serviceCallback(this.forceDataItem.Request, out rcvData);
            if (this.compare(requestInfo[currentIndex].expectedResponse, rcvData))
            {
                if (currentIndex == RequestIndex.REQUEST)
                {
                    if (liveItem != null)
                    {
                        liveItem.RespPayload = rcvData;
                        liveItem.ProcessandScaleLiveData();
                        this.forceDataItem.CurrentEcuValue = liveItem.ScaledValue;
                    }
                    else
                    {
                        this.forceDataItem.CurrentEcuValue = 0.0;
                        string message = "ForceData Request failed (no LiveItem data available)";
                        return new Error(new Exception(message), ErrorLevel.Error, ErrorNumberType.DatalayerNoLiveData, message, string.Empty);
                    }
                }
                else
                {
                    // Pressing increment runs as follows: UpdateValue selects INCREMENT, this
                    // Activate sends it, and the next Activate sends the read request and shows
                    // the scaled result.
                    this.currentIndex = RequestIndex.REQUEST;
                    this.forceDataItem.Request = new Message(requestInfo[currentIndex].request);
                }
                return error;
            }
            // currentIndex and Request stay as they were, so the next poll resends the same
            // request.
            this.forceDataItem.CurrentEcuValue = 0.0;
            string errorMessage = "ForceData Request failed (did not get expected response)";
            return new Error(new Exception(errorMessage), ErrorLevel.Error, ErrorNumberType.DatalayerError, errorMessage, string.Empty);
        }
    }
}
