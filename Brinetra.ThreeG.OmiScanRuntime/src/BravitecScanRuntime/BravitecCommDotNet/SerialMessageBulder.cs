/*
 * Rebuilds framed messages from bytes that arrive in chunks of any size. New bytes are appended to
 * a buffer that is scanned from the front. A frame starts with a 16-bit length covering the whole
 * frame, then one of three accepted command bytes, and ends with a 16-bit checksum over everything
 * before it. Each good frame is queued as an OmiCommRxMessage holding the bytes between length and
 * checksum. A position that cannot start a valid frame loses one byte so the scan can
 * resynchronise. Every public member takes the same lock around both the buffer and the queue.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;

namespace Brinetra.ThreeG.BravitecScanRuntime.BravitecCommDotNet
{
    public class SerialMessageBulder
    {
        #region Fields

        /// <summary>
        /// Unparsed bytes; index 0 is always treated as the start of a candidate frame.
        /// </summary>
        List<byte> _byteStream = new List<byte>();
        Queue<OmiCommRxMessage> _messages = new Queue<OmiCommRxMessage>();
        /// <summary>
        /// Set by ReadHeader and used by ReadBody in the same pass of the loop.
        /// </summary>
        int _messageLength = 0;
        private const int c_HeaderLength = 2;
        private object  _lockObj = new object();
        #endregion

        #region constructor
        public SerialMessageBulder()
        {
        }
        #endregion

        #region Public Properties
        public bool MessageAvalible
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                lock (_lockObj)
                {
                    return (_messages.Count > 0);
                }
            }
        }
        #endregion

        #region Public Methods
        public void AddDataBytes(byte[] dataBytes)
        {
            lock (_lockObj)
            {
                if (dataBytes != null)
                {
                    _byteStream.AddRange(dataBytes);
                    CreateMessages();
                }
            }
        }

        // This method allows the caller to test if adding some additional bytes would make a complete message...
        // typically so that if it is the necessary response, we wont wait so long before processing the response
        // (we wont call the aggregator)
        public bool AddingDataBytesCreatesMsg(byte[] dataBytes)
        {
            lock (_lockObj)
            {
                if (dataBytes != null)
                {
                    _byteStream.AddRange(dataBytes);
                    CreateMessages();
                }
                // Counts every queued message, so this is also true when messages were waiting
                // before these bytes were added.
                return (_messages.Count > 0);
            }

        }

        /// <summary>
        /// Returns messages in arrival order, or null when none is queued.
        /// </summary>
        public OmiCommRxMessage GetMessage()
        {
            OmiCommRxMessage msg = null;

            lock (_lockObj)
            {
                if (_messages.Count > 0)
                {
                    msg = _messages.Dequeue();
                }
            }

            return msg;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Needs more than two bytes so the command byte at index 2 exists. Example: a length of 8,
        /// command byte 0x10 and only 5 bytes buffered give Incomplete, and the loop stops until
        /// more bytes arrive.
        /// </summary>
        private void CreateMessages()
        {
            bool incompleteMessage = false;
            while (_byteStream.Count > c_HeaderLength && !incompleteMessage)
            {
                if (ReadHeader() && ReadCommandByte())
                {
                    switch (ReadBody())
                    {
                        case SerialMessageBuilderStatus.Complete:
                            incompleteMessage = false;
                            break;
                        case SerialMessageBuilderStatus.Incomplete:
                            incompleteMessage = true;
                            break;
                        case SerialMessageBuilderStatus.Invalid:
                            incompleteMessage = false;
                            // A bad checksum drops only the first byte, so a real frame starting
                            // inside the rejected one can still be found.
                            _byteStream.RemoveAt(0);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // A length out of range or an unknown command byte drops one byte, and the
                    // next position is tried.
                    _byteStream.RemoveAt(0);
                }
            }
        }

        private bool ReadHeader()
        {
            _messageLength = ScanMath.GetInt16(_byteStream, 0);
            // The length counts the whole frame, so 6 is the minimum: 2 length bytes, 2 checksum
            // bytes and 2 more starting with the command byte.
            return (_messageLength >= 4 + c_HeaderLength && _messageLength <= 4128);
        }

        private bool ReadCommandByte()
        {
            return ValidateCommandByte(_byteStream[c_HeaderLength]);
        }

        private SerialMessageBuilderStatus ReadBody()
        {
            SerialMessageBuilderStatus result;
            if (_byteStream.Count >= _messageLength)
            {
                if (ValidateChecksum(_byteStream, _messageLength))
                {
                    // The payload starts at index 2 and excludes the length and checksum. A
                    // 10-byte frame gives bytes 2 to 7, six bytes beginning with the command byte.
                    _messages.Enqueue(new OmiCommRxMessage(_byteStream.GetRange(2, _messageLength - 4)));
                    _byteStream.RemoveRange(0, _messageLength);
                    result = SerialMessageBuilderStatus.Complete;
                }
                else
                {
                    result=SerialMessageBuilderStatus.Invalid;
                }
            }
            else
            {
                result= SerialMessageBuilderStatus.Incomplete;
            }
            return result;
        }

        private bool ValidateCommandByte(byte p_scanToolCMD)
        {
            return (p_scanToolCMD == 0x10
                || p_scanToolCMD == 0x90
                || p_scanToolCMD == 0x01);
        }

        /// <summary>
        /// The checksum covers the first length minus 2 bytes, including the length field, and is
        /// compared with the 16-bit value stored in the last two bytes of the frame.
        /// </summary>
        public bool ValidateChecksum(List<byte> p_msg, int p_iLength)
        {
            return ScanMath.Checksum(p_msg, p_iLength - 2) == ScanMath.GetInt16(p_msg, p_iLength - 2);
        }
        #endregion
    }
}
