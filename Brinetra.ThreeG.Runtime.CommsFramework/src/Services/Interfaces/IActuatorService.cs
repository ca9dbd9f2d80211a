using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services.Interfaces
{
    
    /// <summary>
    /// Runs request/response service transactions and reads single data values from the vehicle.
    /// </summary>
    public interface IActuatorService
    {
        /// <summary>
        /// The byte length of the preceding values to the data items in a read
        /// packet.
        /// </summary>
        byte DataPayloadOffset { get; set; }

        /// <summary>
        /// 'Do' the service read.
        /// </summary>
        /// <param name="requestMsg">Request message to start the transaction.</param>
        /// <param name="moreToRead">Delegate to signify whether the service
        /// requires more subsequent reading messages to process data.</param>
        /// <param name="dataStartPosition">Data payload of the request message.</param>
        /// <returns>Populated <see cref="Transaction"/> holding request
        /// message, response message and any errors.</returns>
        Transaction DoServiceTransaction(Message requestMsg, Transaction.MoreToReadDelegate moreToRead, int dataStartPosition);

        /// <summary>
        /// Returns an Error describing the read result; readValue carries the value read for the
        /// given data item.
        /// </summary>
        Error ReadDataItem(LiveDataItem dataItem, out double readValue);
    }
}
