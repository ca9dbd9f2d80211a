/*
 * Runs a fixed sequence of child requests as a button action, sending at most one request per
 * Activate call. The constructor decodes the child list into an array. UpdateValue with the single
 * byte 1 copies that array into a queue, and any other value empties the queue. Each later
 * Activate poll sends the next queued request once delayTime milliseconds have passed since the
 * last send. While the sequence runs, CurrentEcuValue is -1. It becomes 1.0 once every reply
 * matches and 0.0 on a mismatch or when the queue is empty. sendQ, sentCount and preSendTime carry
 * progress between polls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities.Conversion;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.AppLayer.ForceOutput
{
    class Renault_actcomp_cmd_multi_req : Renault_actcomp_cmd_single_req
    {
        /// <summary>
        /// Reported while a sequence is still in progress, so a poller can tell it apart from
        /// success (1.0) and idle or failure (0.0).
        /// </summary>
        private const double BUSY = -1;

        private RequestResponseInfo[] requests;

        /// <summary>
        /// Holds the requests not yet sent in the current sequence; an empty queue means no
        /// sequence is active.
        /// </summary>
        private Queue<RequestResponseInfo> sendQ;

        /// <summary>
        /// Environment.TickCount value taken at the last send, compared with delayTime to pace the
        /// sends.
        /// </summary>
        private int preSendTime;

        /// <summary>
        /// Counts the matching replies in the current sequence and is compared with requests.Length
        /// to detect completion.
        /// </summary>
        private int sentCount;
        
        public Renault_actcomp_cmd_multi_req(ForceDataItem fdi)
            : base(fdi)
        {
            // A delay of zero lets each Activate poll send the next request straight away.
            delayTime = 0;
            forceDataItem.ControlType = ForceDataItem.ForceDataControlType.Button;

            sendQ = new Queue<RequestResponseInfo>();
            sentCount = 0;
            
            preSendTime = 0;

            DecodeRequestStructure(forceDataItem.ReqData);
        }

        protected virtual void GetChildren(ref ReqData request)
        {
            throw new NotImplementedException("GetChildRequests appears not to be used.");
        }

        /// <summary>
        /// Decodes the Xml based request structure from the force data XML
        /// and converts to a coded structure the calling code will find easier to use
        /// </summary>
        /// <param name="request">The Xml request structure</param>
        protected override byte[] DecodeRequestStructure(ReqData request)
        {
            List<string> pars = this.PreDecodeRequest(request);

            GetChildren(ref request); //this will instantiate request.Children if appropriate

            int parIdx = 0;
            // The first parameter is the number of requests, and each following one is a child
            // index. For example "2,1,0" sends child 1 first and child 0 second.
            int numChildren = ConvertUtil.ToInt32(pars[parIdx++]);

            requests = new RequestResponseInfo[numChildren];

            for (int childIdx = 0; childIdx < numChildren; childIdx++)
            {
                int tmp = ConvertUtil.ToInt32(pars[parIdx++]);
                ReqData t = request.Children[tmp];
                
                byte[] rcvStruc;
                byte[] ret = DecodeRequestStructure(t, out rcvStruc);
                requests[childIdx] = new RequestResponseInfo("", ret, rcvStruc);
            }
            // The decoded requests live in the requests array, so there is no single request to
            // return.
            return null;
        }

        /// <summary>
        /// Restarts the sequence from the first decoded request and clears any progress left from
        /// an earlier run.
        /// </summary>
        private void ResetQueue()
        {
            sentCount = 0;
            sendQ.Clear();
            foreach (RequestResponseInfo r in requests)
            {
                sendQ.Enqueue(r);
            }
        }

        public override void UpdateValue(byte[] newValue)
        {
            this.forceDataItem.CurrentEcuValue = 0.0;
            // Only a one-byte value of exactly 1 starts the sequence; null, longer values or any
            // other byte cancel it.
            if ((newValue != null) && (newValue.Length == 1) && (newValue[0] == 1))
            {
                ResetQueue();
            }
            else
            {
                this.sendQ.Clear(); //to kill it...
            }
        }

        public override Error Activate(Brinetra.ThreeG.DataTypes.ForceData.ServiceCallback serviceCallback)
        {
            Error e = null;

            if (sendQ.Count == 0) 
            { 
                this.forceDataItem.CurrentEcuValue = 0.0; 
                // After a completed sequence the queue is empty, so the next poll drops the 1.0
                // success value back to 0.0.
                return e; //got nothing (activate called from GUI forcedata states poll thread)
            }

            if ((Environment.TickCount - preSendTime) >= delayTime)
            {
                this.forceDataItem.CurrentEcuValue = BUSY;

                RequestResponseInfo ri = sendQ.Dequeue();
                // The time is taken before the call, so the delay runs from the start of one send
                // to the start of the next.
                preSendTime = Environment.TickCount;

                byte[] rcvData;
                e = serviceCallback(new Message(ri.request), out rcvData);
                if ((object)e != null)
                {
                    // The request has already been dequeued and the value stays BUSY; the error is
                    // returned as it is.
                    return e;
                }

                if (this.compare(ri.expectedResponse, rcvData)) 
                { 
                    sentCount++; 
                }
                else 
                { 
                    // A single mismatching reply ends the whole sequence, and the remaining
                    // requests are discarded.
                    sentCount = 0; //once we fail one, fail all
                    sendQ.Clear();
                    this.forceDataItem.CurrentEcuValue = 0.0;
                }
                
                //if ALL sent - set state to success 
                if (sentCount == requests.Length)
                {
                    this.forceDataItem.CurrentEcuValue = 1.0; 
                }
            }
            return e;
        }
    }
}
