/*
 * Drives a toggle-style actuator test over a request/response service. The constructor decodes the
 * item's request data once into the bytes to send and the reply to expect. UpdateValue arms or
 * disarms the request, and each Activate call sends the armed request through the callback, waits
 * delayTime milliseconds and sets CurrentEcuValue to 1 or 0 by comparing the reply. The subclasses
 * differ only in that wait.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Actuators;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.ForceData;
using Brinetra.ThreeG.Utilities.Conversion;

namespace Brinetra.ThreeG.Runtime.AppLayer.ForceOutput
{
    /// <summary>
    /// Holds a label together with a request and the reply bytes expected for it.
    /// </summary>
    class RequestResponseInfo
    {
        public string name;
        public byte[] request;
        public byte[] expectedResponse;
        public RequestResponseInfo(string text, byte[] req, byte[] resp)
        {
            name = text;
            request = req;
            expectedResponse = resp;
        }
    }

    class Renault_actcomp_cmd_single_req :Activation
    {
        /// <summary>
        /// Wait in milliseconds after each send; subclass constructors overwrite it after the base
        /// constructor has run.
        /// </summary>
        protected int delayTime = 0;

        protected byte[] onRequest;	//request if start button is on
        protected byte[] expResponse;   //expected response 
        public Renault_actcomp_cmd_single_req(ForceDataItem ForceDataItem)
            : base(ForceDataItem)
        {
            forceDataItem.ControlType = ForceDataItem.ForceDataControlType.Toggle;
            // The one-argument overload also fills expResponse through its out parameter, so both
            // byte arrays are fixed at construction.
            onRequest = DecodeRequestStructure(forceDataItem.ReqData);
        }


        protected override byte[] DecodeRequestStructure(ReqData rawData)
        {
            return DecodeRequestStructure(rawData, out this.expResponse);
        }

        protected override byte[] DecodeRequestStructure(ReqData rawData, out byte[] expectedResponse)
        {
            // Reads a count followed by that many byte tokens, twice: first the expected response,
            // then the request. For example, with tokens 2, b1, b2, 3, c1, c2, c3, the expected
            // response gets 2 bytes, the request gets 3, and pos ends at 7.
            List<string> data = PreDecodeRequest(rawData);

            int pos = 0;
            // extract the expected response
            int iExpResLen = ConvertUtil.ToInt32(data[pos++]);
            expectedResponse = new byte[iExpResLen];

            for (int element = 0; element < iExpResLen; element++)
                expectedResponse[element] = ConvertUtil.ToByte(data[element + pos]);
            pos += iExpResLen;

            int reqLength = ConvertUtil.ToInt32(data[pos++]);
            byte[] request = new byte[reqLength];


            for (int element = 0; element < reqLength; element++)
                request[element] = ConvertUtil.ToByte(data[element + pos]);
            pos += reqLength;

            return request;
        }

        public override void UpdateValue(byte[] newValue)
        {   
            // A first byte of 0, a null value or an empty value clears the request; any other
            // first byte arms a new Message built from onRequest.
            if ((newValue != null) && (newValue.Length > 0))
            {
                if (newValue[0] == 0)
                {
                    this.forceDataItem.Request = null;
                }
                else
                {
                    this.forceDataItem.Request = new Message(this.onRequest);
                }
            }
            else
            {
                this.forceDataItem.Request = null;
            }
        }
	
        public override Error Activate(ServiceCallback serviceCallback)
	    {
            // With no armed request, nothing is sent, the value reads 0 and no error is returned.
            if (this.forceDataItem.Request == null || this.forceDataItem.Request.Length == 0)
            {
                this.forceDataItem.CurrentEcuValue = (double)0;
                return null;
            }

            byte[] actualResponse;

            Error rtn = serviceCallback(this.forceDataItem.Request, out actualResponse);
            // The delay variants wait delayTime milliseconds after each send (0 here).
            System.Threading.Thread.Sleep(delayTime);

            // compare the expected response with the received response
            if (this.compare(this.expResponse, actualResponse))
            {
                // The value is 1 only when the reply matches expResponse; rtn is returned whether
                // or not it matched.
                this.forceDataItem.CurrentEcuValue = (double)1;	// update the value
            }
            else
            {
                this.forceDataItem.CurrentEcuValue = (double)0;
            }


            return rtn;
        }
    }

    /// <summary>
    /// Sets delayTime to 5000 ms, which Activate waits after each send.
    /// </summary>
    class Renault_actcomp_cmd_single_req_delay5 : Renault_actcomp_cmd_single_req
    {
        public Renault_actcomp_cmd_single_req_delay5(ComplexForceDataItem ForceDataItem)
            : base(ForceDataItem)
        {
            delayTime = 5 * 1000;
        }
    }

    /// <summary>
    /// Waits 10000 ms after each send.
    /// </summary>
    class Renault_actcomp_cmd_single_req_delay10 : Renault_actcomp_cmd_single_req
    {
        public Renault_actcomp_cmd_single_req_delay10(ComplexForceDataItem ForceDataItem)
            : base(ForceDataItem)
        {
            delayTime = 10 * 1000;
        }
    }

    /// <summary>
    /// Waits 20000 ms after each send.
    /// </summary>
    class Renault_actcomp_cmd_single_req_delay20 : Renault_actcomp_cmd_single_req
    {
        public Renault_actcomp_cmd_single_req_delay20(ComplexForceDataItem ForceDataItem)
            : base(ForceDataItem)
        {
            delayTime = 20 * 1000;
        }
    }
}
