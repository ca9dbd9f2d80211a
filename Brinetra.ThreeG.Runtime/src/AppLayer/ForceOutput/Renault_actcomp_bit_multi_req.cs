/*
 * Reads one get-state request and a list of set-state requests from the force data item's
 * parameters. Activate sends only the get-state request through the service callback and checks
 * the reply against the expected response. It then reports one bit-masked state of the reply on
 * the force data item as 1.0 or 0.0. A reply that does not match turns into a datalayer error.
 * UpdateValue leaves all state unchanged. The decoded requests, byte positions and masks are the
 * only state shared between decoding and Activate.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities.Conversion;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.AppLayer.ForceOutput
{
    class Renault_actcomp_bit_multi_req : Renault_actcomp_cmd_multi_req
    {
        private byte[] getStateRsp;
        private byte[] getStateReq;
        private int getStateBytePos;
        private byte getStateByteMask;

        private byte[][] setStateReq;
        private byte[][] expectedRespSetState;
        private int setStateBytePos; 
        private byte setStateByteMask;

        public Renault_actcomp_bit_multi_req(ForceDataItem fdi)
            : base(fdi)
        {
            throw new Exception("Excluded (also not implemented)");
        }

        /// <summary>
        /// Parameters are read strictly in this order: get-state child index, get byte position,
        /// get mask, number of set requests, one child index per set request, set byte position,
        /// set mask. For example "0,3,…,2,1,2,…" takes child 0 for get-state, byte 3, then two set
        /// requests from children 1 and 2.
        /// </summary>
        protected override byte[] DecodeRequestStructure(ReqData request)
        {
            List<string> pars = this.PreDecodeRequest(request);

            GetChildren(ref request);

            int parIdx = 0;
            int state_Req = ConvertUtil.ToInt32(pars[parIdx++]);
            ReqData t = request.Children[state_Req];
            // The out overload yields both the bytes to send and the expected reply; the expected
            // reply is kept because Activate compares against it.
            getStateReq = DecodeRequestStructure(t, out getStateRsp);
            getStateBytePos = ConvertUtil.ToInt32(pars[parIdx++]);
            getStateByteMask = ConvertUtil.ToByte(pars[parIdx++]);

            int numSets = ConvertUtil.ToInt32(pars[parIdx++]);
            ReqData[] set_Req = new ReqData[numSets];
            setStateReq = new byte[numSets][];
            expectedRespSetState = new byte[numSets][];

            for (int setIdx = 0; setIdx < numSets; setIdx++)
            {
                int tmp = ConvertUtil.ToInt32(pars[parIdx++]);
                set_Req[setIdx] = request.Children[tmp];
                
                // Only the bytes to send are kept for each set request; the expected reply for
                // each one is dropped after decoding.
                byte[] rcvSet;
                setStateReq[setIdx] = DecodeRequestStructure(set_Req[setIdx], out rcvSet);
            }
            setStateBytePos = ConvertUtil.ToInt32(pars[parIdx++]);
            setStateByteMask = ConvertUtil.ToByte(pars[parIdx++]);

            // The get-state request is returned as the item's primary request.
            return getStateReq;
        }

        public override void UpdateValue(byte[] newValue)
        {            
        }

        public override Error Activate(Brinetra.ThreeG.DataTypes.ForceData.ServiceCallback serviceCallback)
        {
            byte[] rcvGetStateRsp;
            Error error = serviceCallback(new Message(getStateReq), out rcvGetStateRsp);
            // The cast to object makes this a plain reference null test that bypasses any
            // overloaded == on Error.
            if ((object)error == null)
            {
                if (this.compare(getStateRsp, rcvGetStateRsp))
                {
                    // Current Byte position AND Mask to establish Current State
                    byte som = (byte)(rcvGetStateRsp[getStateBytePos] & getStateByteMask);

                    bool ready = false;
                    if (som == getStateByteMask) { ready = true; }

                    if (ready)
                    {
                        this.forceDataItem.CurrentEcuValue = 1.0; 
                    }
                    else
                    {            
                        this.forceDataItem.CurrentEcuValue = 0.0;
                    }
                }
                else
                {
                    string errorMessage = "ForceData Request failed (did not get expected response)";
                    // The transport succeeded but the reply differs from the expected one, so the
                    // result is reported as a datalayer error.
                    error = new Error(new Exception(errorMessage), ErrorLevel.Error, ErrorNumberType.DatalayerError, errorMessage, string.Empty);
                }
            }
            // The method returns null on success. A callback error is passed on unchanged and
            // leaves CurrentEcuValue untouched.
            return error;
        }
    }
}
