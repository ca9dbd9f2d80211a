using System;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Simulation
{
    /// <summary>
    /// Timed message for the simulation responses.
    /// </summary>
    public class TimedMessage
    {
        #region Private fields
        /// <summary> 
        /// time delay to send response (in ms) 
        /// </summary>
        private Int32 delay;

        /// <summary> 
        /// response message 
        /// </summary>
        private Message response;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msDelay"> time in ms to delay the response</param>
        /// <param name="responseMsg"> the response message</param>
        public TimedMessage(Int32 msDelay, Message responseMsg)
        {
            // The delay is stored as given; nothing here rejects negative values.
            this.delay = msDelay;
            this.response = responseMsg;
        }

        /// <summary>
        /// Time delay
        /// </summary>
        public Int32 Delay
        {
            get
            {
                return this.delay;
            }
        }

        /// <summary>
        /// Response
        /// </summary>
        public Message Response
        {
            get
            {
                return this.response;
            }
        }
    }
}
