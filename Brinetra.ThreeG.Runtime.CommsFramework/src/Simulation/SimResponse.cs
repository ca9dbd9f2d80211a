/*
 * Models simulated request/response pairs. A SimRequest identifies itself by its request data
 * alone and can also carry a condition, a mnemonic and a linked SimResponse. A SimResponse holds a
 * list of response strings plus an optional condition name and new value. SimCyclicResponse reuses
 * that list but hands out its strings in turn on each call, keeping a counter that wraps back to
 * the first entry.
 */
using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Simulation
{
    internal class SimRequest
    {
        private string requestData;

        public SimRequest(string requestData, string conditionName, string conditionValue)
        {
            this.requestData = requestData;
            this.ConditionName = conditionName;
            this.ConditionValue = conditionValue;

        }

        public SimRequest(string requestData)
        {
            this.requestData = requestData;
            this.ConditionName = null;
            this.ConditionValue = null;

        }
        public string Mnemonic { get; set; }
        public string ConditionName { get; set; }
        public string ConditionValue { get; set; }
        public SimResponse Response { get; set; }

        /// <summary>
        /// Equality looks only at requestData, so requests with the same data but a different
        /// condition, mnemonic or response compare equal. GetHashCode and Equals follow the same
        /// rule.
        /// </summary>
        public static bool operator ==(SimRequest req1, SimRequest req2)
        {
            if (System.Object.ReferenceEquals(req1, null))
            {
                return System.Object.ReferenceEquals(req2, null);
            }

            if (System.Object.ReferenceEquals(req2, null))
                return false;

            return req1.requestData == req2.requestData;
        }

        public static bool operator !=(SimRequest req1, SimRequest req2)
        {
            if (System.Object.ReferenceEquals(req1, null))
            {
                return !System.Object.ReferenceEquals(req2, null);
            }

            if (System.Object.ReferenceEquals(req2, null))
                return true;

            return req1.requestData != req2.requestData;

        }

        public override int GetHashCode()
        {
            return requestData.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            SimRequest other = obj as SimRequest;
            if (!System.Object.ReferenceEquals(other, null))
                return requestData == other.requestData;

            // A non-SimRequest argument is compared to the request data itself, so a request
            // equals a string holding the same text.
            return requestData.Equals(obj);
        }
    }

    internal class SimResponse
    {
        protected List<string> responseData;

        public SimResponse(List<string> responseData, string conditionName, string newConditionValue)
        {
            this.responseData = responseData;
            this.ConditionName = conditionName;
            this.NewConditionValue = newConditionValue;
        }

        public SimResponse(List<string> responseData)
        {
            this.responseData = responseData;
            this.ConditionName = null;
            this.NewConditionValue = null;
        }

        public virtual int Count
        {
            get { return responseData.Count; }
        }

        /// <summary>
        /// An index at or past the end gives null instead of throwing; with two strings, index 2
        /// returns null.
        /// </summary>
        public virtual string GetResponseString(int index)
        {
            if (index >= responseData.Count)
                return null;

            return responseData[index];
        }

        public virtual string GetResponseString()
        {
            return GetResponseString(0);
        }

        public string ConditionName { get; set; }
        public string NewConditionValue { get; set; }

    }

    internal class SimCyclicResponse : SimResponse
    {
        protected int _counter;

        public SimCyclicResponse(List<string> responseData)
            : base(responseData)
        {
            _counter = 0;
        }

        public SimCyclicResponse(List<string> responseData, string newConditionName, string newConditionValue)
            : base(responseData, newConditionName, newConditionValue)
        {
            _counter = 0;
        }

        /// <summary>
        /// The index only selects between modes: any positive value returns null without moving,
        /// while zero or less returns the string at the counter and advances it. With three
        /// strings, successive calls yield entries 0, 1, 2, 0 and so on.
        /// </summary>
        public override string GetResponseString(int index)
        {
            if (index > 0)
                return null;

            string result = base.GetResponseString(_counter);
            MoveNext();
            return result;

        }

        public override string GetResponseString()
        {
            return GetResponseString(0);
        }

        /// <summary>
        /// Returns the counter as it was before the step, and reaching Count resets it to 0. With
        /// an empty list every call returns null and the counter stays at 0.
        /// </summary>
        private int MoveNext()
        {
            int tempCounter = _counter;
            _counter++;
            if (_counter >= Count)
                _counter = 0;

            return tempCounter;
        }
    }
}
