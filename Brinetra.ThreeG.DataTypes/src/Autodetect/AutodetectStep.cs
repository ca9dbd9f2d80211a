/*
 * Data types for an autodetect sequence of steps. AutodetectStep holds the fields every step
 * shares, including the step and ECU Guids to use on failure, and three subclasses add the data
 * for their kind of step. CommandStep keeps its request as hex text and turns it into bytes, and
 * has a lookup table of response items. UserInputStep carries only a lookup table. WakeupStep adds
 * layer and service class IDs and the step and ECU Guids to use on success. Every Guid field
 * starts as Guid.Empty and every reference field starts as null until it is assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brinetra.ThreeG.DataTypes.Autodetect
{
    /// <summary>
    /// Base for all step kinds. The failure fields name the next step and the ECU (by Guid, text
    /// and mnemonic) for the path taken when the step does not succeed.
    /// </summary>
    public class AutodetectStep
    {
        protected Guid _autodetectStepID = Guid.Empty;

        public Guid AutodetectStepID
        {
            get { return _autodetectStepID; }
            set { _autodetectStepID = value; }
        }

        protected string _mnemonic;

        public string Mnemonic
        {
            get { return _mnemonic; }
            set { _mnemonic = value; }
        }

        protected Guid _ecuID = Guid.Empty;

        public Guid EcuID
        {
            get { return _ecuID; }
            set { _ecuID = value; }
        }

        protected string _displayText;

        public string DisplayText
        {
            get { return _displayText; }
            set { _displayText = value; }
        }

        protected string _displayMnemonic;

        public string DisplayMnemonic
        {
            get { return _displayMnemonic; }
            set { _displayMnemonic = value; }
        }

        protected Guid _failureNextStepId = Guid.Empty;

        public Guid FailureNextStepId
        {
            get { return _failureNextStepId; }
            set { _failureNextStepId = value; }
        }

        protected Guid _failureEcuId = Guid.Empty;

        public Guid FailureEcuId
        {
            get { return _failureEcuId; }
            set { _failureEcuId = value; }
        }

        protected string _failureEcuText;

        public string FailureEcuText
        {
            get { return _failureEcuText; }
            set { _failureEcuText = value; }
        }

        protected string _failureEcuMnemonic;

        public string FailureEcuMnemonic
        {
            get { return _failureEcuMnemonic; }
            set { _failureEcuMnemonic = value; }
        }

        public byte BluefoxByteIndex { get; set; }

    }

    /// <summary>
    /// A step that sends RequestBytes and reads its answer, optionally through LookupTable.
    /// RequestBytes is text, and GetRequestBytesArray converts it each time it is called.
    /// </summary>
    public class CommandStep : AutodetectStep
    {
        protected Guid _commandStepID = Guid.Empty;

        public Guid CommandStepID
        {
            get { return _commandStepID; }
            set { _commandStepID = value; }
        }

        protected string _requestBytes;

        public string RequestBytes
        {
            get { return _requestBytes; }
            set { _requestBytes = value; }
        }

        protected bool _useUnsolicited;

        public bool UseUnsolicited
        {
            get { return _useUnsolicited; }
            set { _useUnsolicited = value; }
        }

        protected bool _useKeyBytes;

        public bool UseKeyBytes
        {
            get { return _useKeyBytes; }
            set { _useKeyBytes = value; }
        }

        /// <summary>
        /// Starts at -1 rather than 0, so position 0 has to be assigned explicitly.
        /// </summary>
        protected int _bytePosition = -1;

        public int BytePosition
        {
            get { return _bytePosition; }
            set { _bytePosition = value; }
        }

        protected AutodetectLookupTable _lookupTable;

        public AutodetectLookupTable LookupTable
        {
            get { return _lookupTable; }
            set { _lookupTable = value; }
        }

        public bool HasDuplicates
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the byte[] from StringToByteArrayFastest boxed as object, so callers must cast
        /// it back. A null RequestBytes throws on its Length access.
        /// </summary>
        public object GetRequestBytesArray()
        {
            return StringToByteArrayFastest(RequestBytes);
        }


        /// <summary>
        /// Expects every byte as two hex digits followed by one separator character, the last byte
        /// needing no separator. Example "10 C0": i=0 reads '1','0' giving 16, i=1 reads 'C','0'
        /// giving 192, and i=2 stops because 6 is not below 5, so the result is {0x10, 0xC0}.
        /// </summary>
        public static byte[] StringToByteArrayFastest(string hex)
        {
            List<byte> requestByteArray = new List<byte>();

            // Reads one byte per three characters. The second digit is read unchecked, so the text
            // must end on a complete pair or indexing goes past the end.
            for (int i = 0; i * 3 < hex.Length; i++)
            {
                requestByteArray.Add((byte)(GetHexVal(hex[i * 3]) * 16 + GetHexVal(hex[i * 3 + 1])));
            }

            return requestByteArray.ToArray();
        }


        /// <summary>
        /// Maps one hex digit to 0..15 from its character code. Upper and lower case are both
        /// accepted, and no other characters are rejected.
        /// </summary>
        public static int GetHexVal(char hex)
        {
            int val = (int)hex;
            // Codes below 58 are '0'..'9', minus 48. Codes below 97 are taken as 'A'..'F', minus
            // 55, so 'C' (67) gives 12. Anything else is taken as 'a'..'f', minus 87, so 'c' (99)
            // gives 12.
            return val - (val < 58 ? 48 : (val < 97 ? 55 : 87));
        }

    }


    /// <summary>
    /// One row of a lookup table, pairing a ResponseData string with a StepId and an EcuId.
    /// </summary>
    public class AutodetectLookupDataItem
    {
        protected string _responseData;

        public string ResponseData
        {
            get { return _responseData; }
            set { _responseData = value; }
        }


        protected Guid _stepId = Guid.Empty;

        public Guid StepId
        {
            get { return _stepId; }
            set { _stepId = value; }
        }

        protected Guid _ecuId = Guid.Empty;

        public Guid EcuId
        {
            get { return _ecuId; }
            set { _ecuId = value; }
        }
    }

    public class AutodetectLookupTable
    {
        protected Guid _lookupTableID = Guid.Empty;

        public Guid LookupTableID
        {
            get { return _lookupTableID; }
            set { _lookupTableID = value; }
        }

        /// <summary>
        /// Not created here, so LookupData is null until a list is assigned.
        /// </summary>
        protected List<AutodetectLookupDataItem> _lookupData;

        public List<AutodetectLookupDataItem> LookupData
        {
            get { return _lookupData; }
            set { _lookupData = value; }
        }
    }

    /// <summary>
    /// Its lookup table works like CommandStep's, but the step has no request of its own.
    /// </summary>
    public class UserInputStep : AutodetectStep
    {
        protected Guid _userInputStepID = Guid.Empty;

        public Guid UserInputStepID
        {
            get { return _userInputStepID; }
            set { _userInputStepID = value; }
        }

        protected AutodetectLookupTable _lookupTable;

        public AutodetectLookupTable LookupTable
        {
            get { return _lookupTable; }
            set { _lookupTable = value; }
        }

    }

    /// <summary>
    /// A step that sets up communication, naming the physical layer, protocol layer and service
    /// classes by Guid. IsInitialStep marks a step to start from.
    /// </summary>
    public class WakeupStep : AutodetectStep
    {
        protected Guid _wakeupStepID = Guid.Empty;

        public Guid WakeupStepID
        {
            get { return _wakeupStepID; }
            set { _wakeupStepID = value; }
        }

        protected bool _isInitialStep;

        public bool IsInitialStep
        {
            get { return _isInitialStep; }
            set { _isInitialStep = value; }
        }

        protected Guid _physicalLayerClassID = Guid.Empty;

        public Guid PhysicalLayerClassID
        {
            get { return _physicalLayerClassID; }
            set { _physicalLayerClassID = value; }
        }

        protected Guid _protocolLayerClassID = Guid.Empty;

        public Guid ProtocolLayerClassID
        {
            get { return _protocolLayerClassID; }
            set { _protocolLayerClassID = value; }
        }

        protected Guid _serviceClassID = Guid.Empty;

        public Guid ServiceClassID
        {
            get { return _serviceClassID; }
            set { _serviceClassID = value; }
        }

        /// <summary>
        /// Success branch, the counterpart of the failure next-step and ECU fields in the base
        /// class.
        /// </summary>
        protected Guid _successNextStepId = Guid.Empty;

        public Guid SuccessNextStepId
        {
            get { return _successNextStepId; }
            set { _successNextStepId = value; }
        }

        protected Guid _successEcuId = Guid.Empty;

        public Guid SuccessEcuId
        {
            get { return _successEcuId; }
            set { _successEcuId = value; }
        }

    }
}
