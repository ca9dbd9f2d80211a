using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Simulation
{
    /// <summary>
    /// Simulation responses structure
    /// </summary>
    public class SimResponses
    {
        /// <summary>
        /// Response types
        /// </summary>
        public enum ResponseType
        {
            RespTypeSequence,
            RespTypeCyclic
        }

        #region Private Fields
        /// <summary> 
        /// Response type 
        /// </summary>
        private ResponseType type;

        /// <summary> 
        /// response message index 
        /// </summary>
        private Int32 msgIndex;

        /// <summary>
        /// List of Timed message responses
        /// </summary>
        private List<TimedMessage> txMessages;
        
        /// <summary>
        /// _respDictionary
        /// </summary>
        private ResponseDictionary _respDictionary;
    
        /// <summary>
        /// Header data
        /// </summary>
        private Message _headerData;
        #endregion

        /// <summary>
        /// Constructor that take a response dictionary as parameter
        /// </summary>
        /// <param name="respDictionary"></param>
        public SimResponses(ResponseDictionary respDictionary)
        {
            // Only the dictionary is stored here; txMessages stays null, so AddMessage, the
            // indexer and TxMessages fail or return null on an instance built this way.
            this._respDictionary = respDictionary;
        }

        /// <summary>
        /// Constructor for simresponses.
        /// </summary>
        /// <param name="type"> response type</param>
        /// <param name="responseMsg"> initial response message to add</param>
        /// <param name="msDelay"> time in  ms to delay responses</param>
        public SimResponses(ResponseType type, Message responseMsg, Int32 msDelay)
        {
            // The initial message becomes entry 0 and msgIndex starts at 0, so the first response
            // served is the one passed here.
            TimedMessage tMsg = new TimedMessage(msDelay, responseMsg);
            this.txMessages = new List<TimedMessage>();
            this.txMessages.Add(tMsg);
            this.type = type;
            this.msgIndex = 0;
        }

        /// <summary>
        /// Add a new message to the responses
        /// </summary>
        /// <param name="msDelay"></param>
        /// <param name="responseMsg"></param>
        public void AddMessage(Int32 msDelay, Message responseMsg)
        {
            TimedMessage tMsg = new TimedMessage(msDelay, responseMsg);
            // Messages are appended in call order, and that order is the order in which the
            // response sequence is indexed.
            this.txMessages.Add(tMsg);
        }

        /// <summary>
        /// Add a message with no delay
        /// </summary>
        /// <param name="responseMsg"></param>
        public void AddMessage(Message responseMsg)
        {
            // A delay of 0 means the message is queued with no wait before it is sent.
            TimedMessage tMsg = new TimedMessage(0, responseMsg);
            this.txMessages.Add(tMsg);
        }

        /// <summary>
        /// Add a message as type TimedMessage
        /// </summary>
        /// <param name="tMsg"></param>
        public void AddMessage(TimedMessage tMsg)
        {
            this.txMessages.Add(tMsg);
        }

        /// <summary>
        /// Get an item from the timed messages responses
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public TimedMessage this[int index]
        {
            get
            {
                // No bounds check is made here, so an index outside 0..Count-1 throws from the
                // list.
                return this.txMessages[index];
            }
        }

        /// <summary>
        /// The current response message index
        /// </summary>
        public Int32 MsgIndex
        {
            get
            {
                return this.msgIndex;
            }
            set
            {
                // No range check is made, so a caller may set an index beyond the list; the
                // indexer then throws when that index is read.
                this.msgIndex = value;
            }
        }

        /// <summary>
        /// The response set type
        /// </summary>
        public ResponseType Type
        {
            get
            {
                return this.type;
            }
        }

        /// <summary>
        /// The Timed messages
        /// </summary>
        public List<TimedMessage> TxMessages
        {
            get
            {
                // The live list is returned, so callers that add or remove through it change this
                // response set directly.
                return this.txMessages;
            }
        }

        /// <summary>
        /// Gets or sets the HeaderData
        /// </summary>
        public Message HeaderData
        {
            get
            {
                return _headerData;
            }
            set
            {
                _headerData = value;
            }
        }
    }
}
