using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;

namespace Brinetra.ThreeG.Runtime.CommsFramework.FaultCodes
{
    /// <summary>
    /// Turns the answer to a fault-code request into faults: two bytes a code, the SAE J2012
    /// way (the top two bits give P, C, B or U; 0x0300 is P0300); zero codes are padding.
    /// </summary>
    public class FaultCodeDecoder
    {
        protected readonly List<Fault> _faults = new List<Fault>();

        public FaultCodeDecoder()
        {
            RenderFaultsSetting = RenderFaultCodes.Undefined;
        }

        public RenderFaultCodes RenderFaultsSetting { get; set; }

        public Fault[] Faults
        {
            get { return _faults.ToArray(); }
        }

        /// <summary>
        /// Whether faults with no known description are shown too (the decoder's own choice).
        /// </summary>
        public virtual bool GetDisplayAllFaultsSetting()
        {
            return RenderFaultsSetting != RenderFaultCodes.None;
        }

        public void Clear()
        {
            _faults.Clear();
        }

        public virtual int GetFaultCount(Transaction transaction)
        {
            int count = 0;
            foreach (Message response in transaction.Responses)
            {
                count += Codes(response, transaction.DataStartPosition).Count;
            }

            return count;
        }

        /// <summary>
        /// Adds the faults of every answer of the transaction.
        /// </summary>
        public virtual Error DecodeFaultTransaction(Transaction transaction)
        {
            if (transaction.Error != null)
            {
                return transaction.Error;
            }

            foreach (Message response in transaction.Responses)
            {
                foreach (int code in Codes(response, transaction.DataStartPosition))
                {
                    string text = FormatCode(code);
                    _faults.Add(new Fault(code, text, text));
                }
            }

            return null;
        }

        public static string FormatCode(int code)
        {
            return "PCBU"[(code >> 14) & 0x03] + ((code >> 12) & 0x03).ToString() + (code & 0x0FFF).ToString("X3");
        }

        protected virtual List<int> Codes(Message response, int dataStartPosition)
        {
            List<int> codes = new List<int>();
            for (int i = dataStartPosition; i + 1 < response.Length; i += 2)
            {
                int code = (response.Data[i] << 8) | response.Data[i + 1];
                if (code != 0)
                {
                    codes.Add(code);
                }
            }

            return codes;
        }
    }
}
