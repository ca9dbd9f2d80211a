using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;

namespace Brinetra.ThreeG.Runtime.CommsFramework.FaultCodes
{
    /// <summary>
    /// Decodes the answers to the EOBD trouble-code services (SAE J1979 $03 stored, $07 pending,
    /// $0A permanent): two bytes a code after the service id; on CAN a count of codes comes first.
    /// Each fault keeps the address of the ECU that reported it, and codes read with $07 are
    /// pending ones. An answer to mode $01 PID $01 gives the number of stored codes instead.
    /// </summary>
    public class EOBDFaultCodeDecoder : FaultCodeDecoder
    {
        /// <summary>
        /// Whether the answers come from CAN (ISO 15765-4), where a count precedes the codes.
        /// </summary>
        public bool CanBased { get; set; }

        /// <summary>
        /// The stored-code count of an answer to $01 $01 (byte A without the MIL bit), else the
        /// number of codes in the answers.
        /// </summary>
        public override int GetFaultCount(Transaction transaction)
        {
            Message request = transaction.RequestPayload;
            if (request != null && request.Length > 1 && request.Data[0] == 0x01 && request.Data[1] == 0x01)
            {
                int count = 0;
                foreach (Message response in transaction.Responses)
                {
                    if (response.Length > 2)
                    {
                        count += response.Data[2] & 0x7F;
                    }
                }

                return count;
            }

            return base.GetFaultCount(transaction);
        }

        public override Error DecodeFaultTransaction(Transaction transaction)
        {
            if (transaction.Error != null)
            {
                return transaction.Error;
            }

            bool pending = transaction.RequestPayload != null && transaction.RequestPayload.Length > 0 && transaction.RequestPayload.Data[0] == 0x07;
            foreach (Message response in transaction.Responses)
            {
                foreach (int code in Codes(response, transaction.DataStartPosition))
                {
                    string text = FormatCode(code);
                    _faults.Add(new Fault(code, text, text)
                    {
                        EcuAddr = response.SrcAddr ?? 0,
                        Variant = pending ? DTCVariant.DTC_Pending : DTCVariant.DTC_FaultCode
                    });
                }
            }

            return null;
        }

        protected override List<int> Codes(Message response, int dataStartPosition)
        {
            return base.Codes(response, CanBased ? dataStartPosition + 1 : dataStartPosition);
        }
    }
}
