/*
 * Describes one check run before or after actuation and holds its outcome. Its kind follows from
 * which fields are filled: four non-empty delegate names first, else a Request, else a live item.
 * RoutineType works this out again on every read. Setting ResponsePayload scales the raw bytes at
 * once, using Request, BytePosition, DataLength, Mask, Scale and Offset as they stand at that
 * moment, so set those first. Equals compares only the fields of the routine's kind, and == and !=
 * defer to it.
 */
using System;
using System.Text;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.DataTypes.Actuators
{
    public class ActuatorPrePostRoutine
    {
        public ActuatorPrePostRoutine() { }

        public ActuatorPrePostRoutine(string dllName, string namespaceName, string className, string functionName, string description,
            int bytePosition, int dataLength, int payloadLength, uint mask, float scale, float offset,
            float expectedValueMin, float expectedValueMax, int routineOrder, int routineDelay, Message request, LiveDataItem actuatorLiveItem)
        {
            DLLName = dllName;
            NamespaceName = namespaceName;
            ClassName = className;
            FunctionName = functionName;
            Description = description;

            BytePosition = bytePosition;
            DataLength = dataLength;
            PayloadLength = payloadLength;
            Mask = mask;
            Scale = scale;
            Offset = offset;
            ExpectedValueMin = expectedValueMin;
            ExpectedValueMax = expectedValueMax;
            RoutineOrder = routineOrder;
            RoutineDelay = routineDelay;
            Request = request;
            ActuatorLiveItem = actuatorLiveItem;
        }

        public string DLLName { get; set; }

        public string NamespaceName { get; set; }

        public string ClassName { get; set; }

        public string FunctionName { get; set; }

        public string Description { get; set; }

        public int BytePosition { get; set; }

        public int DataLength { get; set; }

        public int PayloadLength { get; set; }

        public uint Mask { get; set; }

        public float Scale { get; set; }

        public float Offset { get; set; }

        public float ExpectedValueMin { get; set; }

        public float ExpectedValueMax { get; set; }

        public int RoutineOrder { get; set; }

        public int RoutineDelay { get; set; }

        public Message Request { get; set; }

        public LiveDataItem ActuatorLiveItem { get; set; }

        public Error ErrorContainer { get; set; }

        public bool Result { get; set; }

        public Guid PrePostId { get; set; }

        public Guid RequestResponseId { get; set; }

        /// <summary>
        /// The setter stores the array as given and then recomputes ScaledValue. For routines that
        /// are not raw requests, the scaled value is left as it was.
        /// </summary>
        private byte[] _responsePayload;
        public byte[] ResponsePayload
        {
            get { return _responsePayload; }
            set
            {
                this._responsePayload = value;
                ScaleRawPayload(value);
            }
        }

        /// <summary>
        /// Can also be set directly, but the next ResponsePayload assignment on a raw-request
        /// routine overwrites it.
        /// </summary>
        private double _scaledValue;
        public double ScaledValue
        {
            get { return _scaledValue; }
            set { _scaledValue = value; }
        }

        public enum PrePostRoutineType
        {
            RAWREQUEST = 0x00,
            LIVEITEM = 0x01,
            DELEGATEFUNCTION = 0x02,
            INVALID = 0x03,
            // The names the actuator services use for the same kinds.
            ReadTransactionResponse = RAWREQUEST,
            ReadMeasurement = LIVEITEM,
            ExtendedFunction = DELEGATEFUNCTION
        }

        /// <summary>
        /// Order decides the kind when several sources are filled. A routine with both delegate
        /// names and a Request counts as a delegate function, so its payload is not scaled.
        /// </summary>
        public PrePostRoutineType RoutineType
        {
            get
            {
                if (IsValidDelgate())
                {
                    return PrePostRoutineType.DELEGATEFUNCTION;
                }
                if (IsValidRawRequest())
                {
                    return PrePostRoutineType.RAWREQUEST;
                }
                if (IsValidLiveItem())
                {
                    return PrePostRoutineType.LIVEITEM;
                }
                return PrePostRoutineType.INVALID;

            }
        }

        /// <summary>
        /// Takes the first DataLength bytes BitConverter produces and reverses them; on a
        /// little-endian machine that is the low DataLength bytes of Mask, most significant first.
        /// Returns null when Mask is 0 or DataLength is above four, the size of a uint. Example:
        /// Mask 0x0FFF gives [0xFF, 0x0F, 0x00, 0x00], and DataLength 2 then gives [0x0F, 0xFF].
        /// </summary>
        private byte[] GetMaskBytes()
        {
            byte[] bMask = null;
            if (Mask > 0)
            {
                byte[] temp = BitConverter.GetBytes(Mask);
                if (temp.Length >= DataLength)
                {
                    bMask = new byte[DataLength];
                    byte j = 0;
                    for (int i = DataLength - 1; i >= 0; i--)
                    {
                        bMask[j] = temp[i];
                        j++;
                    }
                }
            }
            return bMask;
        }

        //Obtain any expected mask, apply it to the raw data, then scale the masked data
        private void ScaleRawPayload(byte[] value)
        {
            if (this.RoutineType == PrePostRoutineType.RAWREQUEST)
            {
                try
                {
                    // A window that runs past the payload gives NaN. A null payload passes this
                    // check but throws a NullReferenceException further on, which the catch also
                    // turns into NaN.
                    if (value != null && (BytePosition + DataLength) > value.Length)
                    {
                        _scaledValue = double.NaN;
                        return;
                    }

                    byte[] data;
                    byte[] mask = GetMaskBytes();
                    // A non-null mask always has DataLength bytes, so this branch is taken only
                    // when Mask is 0 or DataLength is above four. The whole payload is then passed
                    // to ScaleRawRequest.
                    if (mask == null || DataLength > mask.Length)
                    {
                        data = value;
                    }
                    else
                    {
                        // Example: BytePosition 1, DataLength 2, mask [0x0F, 0xFF] and payload
                        // [0x62, 0x1A, 0xF3] give data [0x0A, 0xF3].
                        data = new byte[DataLength];
                        for (int i = 0; i < DataLength; i++)
                        {
                            data[i] = (byte)((value[BytePosition + i]) & (mask[i]));
                        }
                    }
                    this._scaledValue = ScaleRawRequest(data);
                }
                catch (Exception)
                {
                    // Any exception while masking or scaling leaves NaN instead of escaping from
                    // the ResponsePayload setter.
                    _scaledValue = double.NaN;
                }
            }
        }

        // scale the bytes (in correct order to be the correct size to prevent unscientific output).
        private double ScaleRawRequest(byte[] rawData)
        {
            // Builds an unsigned big-endian integer from the bytes; with more than four bytes, the
            // earlier ones are shifted out and only the last four count. Continuing the example,
            // [0x0A, 0xF3] gives 2803, and Scale 0.1 with Offset -40 gives about 240.3.
            UInt32 intRef = 0;
            for (int i = 0; i < rawData.Length; i++)
            {
                intRef = intRef << 8;
                intRef += rawData[i];
            }

            // The product is computed in float and only then widened to double, so raw values
            // above 2^24 lose their low bits.
            return ((float)intRef * Scale) + Offset;
        }

        private bool IsValidLiveItem()
        {
            return ActuatorLiveItem != null;
        }

        private bool IsValidRawRequest()
        {
            return Request != null;
        }

        private bool IsValidDelgate()
        {
            return !String.IsNullOrEmpty(DLLName) &&
                   !String.IsNullOrEmpty(NamespaceName) &&
                   !String.IsNullOrEmpty(ClassName) &&
                   !String.IsNullOrEmpty(FunctionName);
        }

        /// <summary>
        /// Mixes only the fields that Equals compares for each routine kind, so equal routines hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            int h = this.RoutineType.GetHashCode();
            base.GetHashCode();
            // A null Request or ActuatorLiveItem cannot reach its case, because RoutineType picks
            // those kinds only when they are non-null. The delegate names are likewise non-empty
            // in their case.
            switch (this.RoutineType)
            {
                case PrePostRoutineType.RAWREQUEST:
                    h = (h
                         ^ Request.GetHashCode()
                         ^ Offset.GetHashCode()
                         ^ Scale.GetHashCode()
                         ^ DataLength
                         ^ BytePosition
                         ^ Mask.GetHashCode()
                         ^ ExpectedValueMin.GetHashCode()
                         ^ ExpectedValueMax.GetHashCode());
                    break;
                case PrePostRoutineType.LIVEITEM:
                    h = (h
                         ^ ActuatorLiveItem.GetHashCode());
                    break;
                case PrePostRoutineType.DELEGATEFUNCTION:
                    h = (h
                         ^ NamespaceName.GetHashCode()
                         ^ DLLName.GetHashCode()
                         ^ ClassName.GetHashCode()
                         ^ FunctionName.GetHashCode());
                    break;
                // An INVALID routine mixes in the reference-based hash. Equals never reports two
                // such routines equal, so this keeps them apart.
                default:
                    h ^= base.GetHashCode();
                    break;
            }
            return h;
        }

        public override string ToString()
        {
            // A null Description starts the builder empty. Example output: Open valve : Function :
            // Run : 12345, with the hash last. An INVALID routine gets only the description and
            // the hash.
            StringBuilder sb = new StringBuilder(Description);
            switch (this.RoutineType)
            {
                case PrePostRoutineType.RAWREQUEST:
                    sb.AppendFormat(" : Raw Request : {0}", Request);
                    break;
                case PrePostRoutineType.LIVEITEM:
                    sb.AppendFormat(" : LiveItem : {0}", ActuatorLiveItem.Mnemonic);
                    break;
                case PrePostRoutineType.DELEGATEFUNCTION:
                    sb.AppendFormat(" : Function : {0}", FunctionName);
                    break;

            }
            sb.AppendFormat(" : {0}", GetHashCode());
            return sb.ToString();
        }

        public override bool Equals(object obj)
        {
            bool retVal = false;

            ActuatorPrePostRoutine other = obj as ActuatorPrePostRoutine;
            if ((object)other == null)
            {
                return false;
            }
            // The kind is taken from this instance only, and the other routine's fields are
            // compared under it.
            switch (this.RoutineType)
            {
                case PrePostRoutineType.RAWREQUEST:
                    retVal = (Request == other.Request) &&
                             Offset == other.Offset &&
                             Scale == other.Scale &&
                             BytePosition == other.BytePosition &&
                             Mask == other.Mask &&
                             DataLength == other.DataLength &&
                             ExpectedValueMin == other.ExpectedValueMin &&
                             ExpectedValueMax == other.ExpectedValueMax;
                    break;
                case PrePostRoutineType.LIVEITEM:
                    retVal = this.ActuatorLiveItem == other.ActuatorLiveItem;
                    break;
                case PrePostRoutineType.DELEGATEFUNCTION:
                    retVal = (NamespaceName == other.NamespaceName) &&
                             (DLLName == other.DLLName) &&
                             (ClassName == other.ClassName) &&
                             (FunctionName == other.FunctionName);
                    break;
                // An INVALID routine is not equal even to itself through Equals. The == operator
                // still returns true for the same reference, because of its ReferenceEquals check.
                default:
                    retVal = false;
                    break;
            }
            return retVal;
        }

        public static bool operator ==(ActuatorPrePostRoutine x, ActuatorPrePostRoutine y)
        {
            // Both null and the same instance are handled before Equals is called, so x == null
            // never throws.
            if (ReferenceEquals(x, y))
                return true;

            if (((object)x == null) || ((object)y == null))
                return false;

            return x.Equals(y);
        }
        public static bool operator !=(ActuatorPrePostRoutine x, ActuatorPrePostRoutine y)
        {
            return !(x == y);
        }
    }
}
