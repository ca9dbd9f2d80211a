using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.CommsFramework
{
    /// <summary>
    /// One request to an ECU and the answers it gave.
    /// </summary>
    public class Transaction
    {
        /// <summary>
        /// Decides, after each answer, whether more answers are to be read.
        /// </summary>
        public delegate bool MoreToReadDelegate(Transaction transaction, Message lastResponse);

        /// <summary>
        /// Reads answers until none comes within the receive timeout (several ECUs answering a
        /// functional request).
        /// </summary>
        public static readonly MoreToReadDelegate ReadUntilTimeout = (transaction, lastResponse) => true;

        public enum TransactionStatus
        {
            NotStarted,
            InProgress,
            Complete,
            NegativeResponse,
            TimedOut,
            Failed
        }

        private readonly List<Message> _responses = new List<Message>();

        public Transaction(Message requestPayload, int dataStartPosition)
        {
            RequestPayload = requestPayload;
            DataStartPosition = dataStartPosition;
            Status = TransactionStatus.NotStarted;
        }

        public Message RequestPayload { get; private set; }

        /// <summary>
        /// Where the data starts in an answer (after the service id and echoed parameters).
        /// </summary>
        public int DataStartPosition { get; private set; }

        public TransactionStatus Status { get; set; }

        public Error Error { get; set; }

        public Message[] Responses
        {
            get { return _responses.ToArray(); }
        }

        /// <summary>
        /// The first answer, or null.
        /// </summary>
        public Message ResponsePayload
        {
            get { return _responses.Count > 0 ? _responses[0] : null; }
        }

        /// <summary>
        /// The first answer's data from DataStartPosition on.
        /// </summary>
        public byte[] PayloadData
        {
            get
            {
                Message response = ResponsePayload;
                return response == null ? null : response.Data.Take(response.Length).Skip(DataStartPosition).ToArray();
            }
        }

        internal void AddResponse(Message response)
        {
            _responses.Add(response);
        }
    }
}
