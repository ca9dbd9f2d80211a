using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Brinetra.ThreeG.Runtime.AppLayer.Oscilloscope
{
    /// <summary>
    /// Managed wrapper over the native ps4000.dll for one unit at a time. Most operations store the
    /// native return in ScopeErrorCode and report success as a bool instead of throwing. Only the
    /// info properties, through GetInfo, throw PicoException. A handle of -1 means no unit is held.
    /// </summary>
    public class PS4000Driver
    {
        /// <summary>
        /// Pico oscilloscopes specific exception.
        /// </summary>
        public class PicoException : System.Exception
        {
            /// <summary>
            /// No context exception.
            /// </summary>
            public PicoException() { }
            /// <summary>
            /// Exception with specific information.
            /// </summary>
            /// <param name="message">An exception message.</param>
            public PicoException( string message ) : base( message ) { }
            /// <summary>
            /// Exception with specific information.
            /// </summary>
            /// <param name="message">An exception message.</param>
            /// <param name="innerException">An exception instance.</param>
            public PicoException( string message, System.Exception innerException ) : base( message, innerException ) { }
        };

        /// <summary>
        /// Pico specific return code.
        /// </summary>
        public enum ErrorCode : short
        {
            /// <summary>
            /// Operation is successful.
            /// </summary>
            Ok = 0x00,
            /// <summary>
            /// Unit could not be opened because it is already opened by the maximum possible
            /// number of units.
            /// </summary>
            MaxUnitsOpened = 0x01,
            /// <summary>
            /// Memory allocation for unit failed.
            /// </summary>
            MemoryFail = 0x02,
            /// <summary>
            /// The unit cannot be found because it is not connected or its handle is
            /// invalid.
            /// </summary>
            DeviceNotFound = 0x03,
            /// <summary>
            /// The driver requires firmware on the unit to be downloaded before it can be
            /// used, but it cannot download the firmware because the USB driver is not
            /// loaded.
            /// </summary>
            FirmwareDownloadFail = 0x04,
            /// <summary>
            /// Every attempt to open a unit failed to get beyond the firmware download stage,
            /// indicating the presence of USB connection speed issues. An open operation
            /// is currently in progress, or a unit has hung during the open process.
            /// </summary>
            OpenOperationInProgress = 0x05,
            /// <summary>
            /// An attempt to open the unit succeeded, but it was unable to verify the unit's
            /// calibration.
            /// </summary>
            OperationFailed = 0x06,
            /// <summary>
            /// An attempt to open the unit succeeded, but it was unable to communicate
            /// with the unit.
            /// </summary>
            DeviceNotResponding = 0x07,
            /// <summary>
            /// An attempt to open the unit succeeded, but it was unable to configure
            /// the unit.
            /// </summary>
            DeviceConfigurationFail = 0x08,
            /// <summary>
            /// A kernel driver is too old to be used with the PicoScope driver dynamic
            /// link library (DLL).
            /// </summary>
            KernalDriverTooOld = 0x09,
            /// <summary>
            /// The configuration information in the unit's memory is corrupt.
            /// </summary>
            DeviceEepromCorrupt = 0x0A,
            /// <summary>
            /// PicoScope 4000 Series (ps4000.sys) driver is unable to operate with the
            /// version of Microsoft® Windows XP installed on this computer. For XP
            /// users, you need at least Service Pack 2; unit drivers are not compatible
            /// with XP Service Pack 1.
            /// </summary>
            OSNotSupported = 0x0B,
            /// <summary>
            /// The handle is not a valid peak current value.
            /// </summary>
            HandleInvalid = 0x0C,
            /// <summary>
            /// A parameter is out of range.
            /// </summary>
            ParameterInvalid = 0x0D,
            /// <summary>
            /// The hardware cannot provide the timebase requested.
            /// </summary>
            TimeBaseInvalid = 0x0E,
            /// <summary>
            /// No new range has been requested.
            /// </summary>
            VoltageRangeInvalid = 0x0F,
            /// <summary>
            /// The channel number is not valid on this device or no channels are made
            /// available.
            /// </summary>
            ChannelInvalid = 0x10,
            /// <summary>
            /// The channel number given does not have a trigger available on it.
            /// </summary>
            TriggerChannelInvalid = 0x11,
            /// <summary>
            /// The channel set for a condition is not available.
            /// </summary>
            ConditionChannelInvalid = 0x12,
            /// <summary>
            /// The unit does not have an internal signal generator.
            /// </summary>
            NoSignalGenerator = 0x13,
            /// <summary>
            /// Streaming has failed to start or has halted.
            /// </summary>
            StreamingFailed = 0x14,
            /// <summary>
            /// Block failed to start - a parameter may have been set wrongly.
            /// </summary>
            BlockModeFailed = 0x15,
            /// <summary>
            /// A parameter that was required is NULL.
            /// </summary>
            NullParameter = 0x16,
            /// <summary>
            /// Returned by GetValues, GetFastStreamingLatestValues if no samples are
            /// available - either a run has not been completed, or a trigger has not occurred.
            /// </summary>
            DataNotAvailable = 0x18,
            /// <summary>
            /// The string contains too many characters.
            /// </summary>
            StringBufferTooSmall = 0x19,
            /// <summary>
            /// ETS is disabled.
            /// </summary>
            ETSNotSupported = 0x1A,
            /// <summary>
            /// The auto trigger time is set to less than the time taken to capture the pre-trigger
            /// data. This condition will cause out-of-date data to appear in captures with
            /// triggers. To fix this problem, increase the auto-trigger time.
            /// </summary>
            AutoTriggerTimeTooShort = 0x1B,
            /// <summary>
            /// The unit has stalled. The computer is too slow for the unit.
            /// </summary>
            BufferStall = 0x1C,
            /// <summary>
            /// There are more samples available than will fit in the buffer you have supplied.
            /// </summary>
            TooManySamples = 0x1D,
            /// <summary>
            /// The segment index is out of range, either greater than the number of segments
            /// created, or greater than maxSegments - 1.
            /// </summary>
            TooManySegments = 0x1E,
            /// <summary>
            /// The pulse width qualifier is invalid:
            /// .lowerLimit must not be above 0x0FFFFFFF;
            /// .upperlLimit must not be above 0x0FFFFFFF;
            /// .type must be set to either PW_TYPE_LESS_THAN, PW_TYPE_GREATER_THAN
            /// or PW_TYPE_IN_RANGE.
            /// </summary>
            PulseWidthQualifier = 0x1F,
            /// <summary>
            /// One of the hold-off parameters (hold-off type, hold-off time, holdoff
            /// events) is out of range.
            /// </summary>
            HoldOffParamsOutOfRange = 0x20,
            /// <summary>
            /// One of the trigger source details has been incorrectly configured: source
            /// is invalid, or source is NONE and threshold is non-zero, or source is NONE
            /// and direction is not NONE, or source is AUX and direction is not RISING,
            /// FALLING or RISING_OR_FALLING.
            /// </summary>
            IncorrectSourcedetails = 0x21,
            /// <summary>
            /// No of conditions is set to zero, or condition info is incorrectly configured.
            /// </summary>
            IncorrectConditions = 0x22,
            /// <summary>
            /// The driver's thread is currently in the ps4000BlockReady() callback function
            /// and therefore the action cannot be carried out.
            /// </summary>
            UnableToUserCallback = 0x23,
            /// <summary>
            /// An interface function has been called that is not supported by the current
            /// device variant.
            /// </summary>
            DeviceSampling = 0x24,
            /// <summary>
            /// ready is TRUE but nothing can be collected.
            /// </summary>
            NoSamplesAvailable = 0x25,
            /// <summary>
            /// The memory segment index is out of range.
            /// </summary>
            SegmentOutOfRange = 0x26,
            /// <summary>
            /// The device has not been stopped, and cannot change state to the new mode
            /// of operation.
            /// </summary>
            DeviceBusy = 0x27,
            /// <summary>
            /// The start time to get stored data is out of range.
            /// </summary>
            StartIndexInvalid = 0x28,
            /// <summary>
            /// The information number requested is not a valid number.
            /// </summary>
            InfoNumberInvalid = 0x29,
            /// <summary>
            /// The handle is invalid.
            /// </summary>
            InfoUnavailable = 0x2A,
            /// <summary>
            /// The sample interval selected for streaming is out of range.
            /// </summary>
            SampleIntervalInvalid = 0x2B,
            /// <summary>
            /// The driver was unable to allocate sufficient memory in the kernel.
            /// </summary>
            DriverMemoryFail = 0x2D,
            /// <summary>
            /// The driver was unable to allocate sufficient memory in the kernel.
            /// </summary>
            NullDelay = 0x36,
            /// <summary>
            /// Buffer pointer is null
            /// </summary>
            BufferInvalid = 0x37,
            /// <summary>
            /// The block has been cancelled.
            /// </summary>
            BlockCollectionCancelled = 0x3A,
            /// <summary>
            /// Segment not used.
            /// </summary>
            SegmentNotUsed = 0x3B,
            /// <summary>
            /// Function not applicable at this time
            /// </summary>
            CallInvalid = 0x3C,
            /// <summary>
            /// Function not available with the current device variant.
            /// </summary>
            FunctionNotAvailable = 0x3F,
            /// <summary>
            /// Invalid sampleRatio.
            /// </summary>
            SampleRatioInvalid = 0x40,
            /// <summary>
            /// One or more .overlapped parameters invalid, or more than one overlap param
            /// is set.
            /// </summary>
            DeviceStateInvalid = 0x41,
            /// <summary>
            /// nSegments out of range or too many samples per segment.
            /// </summary>
            NotEnoughSegments = 0x42,
            /// <summary>
            /// The data in the PicoScope driver DLL cannot be used by the version of the
            /// PicoScope driver currently loaded.
            /// </summary>
            DriveFunction = 0x43,
        };

        /// <summary>
        /// Unit information type enumeration.
        /// </summary>
        enum InfoType : short
        {
            /// <summary>
            /// The PicoScope driver version number.
            /// </summary>
            DriverVersion               = 0x00,
            /// <summary>
            /// Type of USB connection to device:
            /// 1.1 for a full-speed USB 1.1 connection
            /// 2.0 for a high-speed USB 2.0 connection.
            /// </summary>
            UsbVersion                  = 0x01,
            /// <summary>
            /// The hardware version of the device.
            /// </summary>
            HardwareVersion             = 0x02,
            /// <summary>
            /// Refers to the device model.
            /// </summary>
            VariantInfo                 = 0x03,
            /// <summary>
            /// Uniquely identifies the device. The batch number refers to the electronic
            /// components within the device, such as the PCB, silicon, plastic, and so on.
            /// The serial number is specific to the individual device, and is printed on
            /// the device’s serial number label.
            /// </summary>
            BatchAndSerial              = 0x04,
            /// <summary>
            /// Provides the date the device was last calibrated, in the format:
            /// ddmmyy.
            /// </summary>
            CalibrationDate             = 0x05,
            /// <summary>
            /// Calls the device driver to determine the status of a PC-scope.
            /// </summary>
            ErrorCode                   = 0x06,
            /// <summary>
            /// The version number of the device’s kernel driver.
            /// </summary>
            KernelDriverVersion         = 0x07,
        };

        /// <summary>
        /// Channel identifier enumeration.
        /// </summary>
        public enum Channel : short
        {
            /// <summary>
            /// These numbers are passed straight to the native calls, so they must keep the
            /// driver's numbering.
            /// </summary>
            ChannelA = 0,
            ChannelB = 1,
            ChannelC = 2,
            ChannelD = 3,
            /// <summary>
            /// MaxChannels shares the value 4 with External, because it counts the four input
            /// channels A to D (0 to 3). A switch on Channel therefore cannot have separate cases
            /// for both.
            /// </summary>
            External = 4,
            /// <summary>
            /// This is the maximum number of channels of PicoScope 4000 Series oscilloscopes.
            /// It is not the number of channels present on any particular device as the range
            /// of devices includes ones with fewer channels.
            /// </summary>
            MaxChannels = 4,
            /// <summary>
            /// TriggerAux follows External as a trigger source, and MaxTriggerSources (6) counts
            /// sources 0 to 5.
            /// </summary>
            TriggerAux = 5,
            MaxTriggerSources = 6
        };

        /// <summary>
        /// Channel data buffer index identifier enumeration.
        /// </summary>
        public enum ChannelBufferIndex : short
        {
            /// <summary>
            /// Buffers come in Max/Min pairs per channel. The Max index is channel * 2 and the Min
            /// index is one higher. For example ChannelC (2) gives ChannelC_Max 4 and ChannelC_Min
            /// 5. MaxChannelBuffers is 4 channels x 2 = 8.
            /// </summary>
            ChannelA_Max = 0,
            ChannelA_Min = 1,
            ChannelB_Max = 2,
            ChannelB_Min = 3,
            ChannelC_Max = 4,
            ChannelC_Min = 5,
            ChannelD_Max = 6,
            ChannelD_Min = 7,
            MaxChannelBuffers = 8
        };

        /// <summary>
        /// Channel coupling type enumeration.
        /// </summary>
        public enum Coupling : short
        {
            /// <summary>
            /// Alternate current.
            /// </summary>
            AC = 0,
            /// <summary>
            /// Direct current.
            /// </summary>
            DC = 1
        };

        /// <summary>
        /// Enables the channel (the default).
        /// </summary>
        public enum Enabled : short
        {
            /// <summary>
            /// Sent to the driver as a 16-bit value, 0 or 1.
            /// </summary>
            False = 0,
            True = 1,
        };

        /// <summary>
        /// Overview ratio enumeration.
        /// </summary>
        public enum RatioMode : short
        {
            RatioModeNone = 0,
            RatioModeAggregate = 1,
        };

        /// <summary>
        /// Time units time enumeration.
        /// </summary>
        public enum TimeUnits : short
        {
            /// <summary>
            /// Each step is a factor of 1000, for example 1 ms = 1000 us. MaxTimeUnits takes the
            /// next value, 6.
            /// </summary>
            FemtoSeconds    = 0,
            PicoSeconds     = 1,
            NanoSeconds     = 2,
            MicroSeconds    = 3,
            MilliSeconds    = 4,
            Seconds         = 5,
            MaxTimeUnits,
        };

        /// <summary>
        /// Signal generator wave type enumeration.
        /// </summary>
        public enum SiggenWaveType : short 
        {
            Square      = 0,
            Triangle    = 1,
            Sine        = 2
    };

        /// <summary>
        /// Trigger state enumeration.
        /// </summary>
        public enum TriggerState : short
        {
            /// <summary>
            /// Implicit numbering gives ConditionTrue 1, ConditionFalse 2 and ConditionMax 3.
            /// </summary>
            ConditionDontCare = 0,
            ConditionTrue,    
            ConditionFalse,
            ConditionMax
        };

        /// <summary>
        /// Trigger channel directions enumeration.
        /// </summary>
        public enum ThresholdDirection : short
        {
            /// <summary>
            /// Implicit numbering continues from Above: Below 1, Rising 2, Falling 3,
            /// RisingOrFalling 4, AboveLower 5, BelowLower 6, RisingLower 7, FallingLower 8.
            /// </summary>
            Above = 0,
            Below,
            Rising,
            Falling,
            RisingOrFalling,
            AboveLower,
            BelowLower,
            RisingLower,
            FallingLower,

            /// <summary>
            /// These aliases reuse the level-mode numbers, so the driver receives Inside exactly as
            /// Above, Outside as Below, and so on.
            /// </summary>
            Inside = Above,
            Outside = Below,
            Enter = Rising,
            Exit = Falling,
            EnterOrExit = RisingOrFalling,
            /// <summary>
            /// PositiveRunt is pinned to 9 so it follows FallingLower, and NegativeRunt becomes 10.
            /// </summary>
            PositiveRunt = 9,
            NegativeRunt,

            /// <summary>
            /// None has the same value as Rising (2). Once passed, the two cannot be told apart,
            /// and ToString on 2 may yield any name sharing it.
            /// </summary>
            None = Rising
        };

        /// <summary>
        /// Trigger threshold mode enumeration.
        /// </summary>
        public enum ThresholdMode : short
        {
            /// <summary>
            /// Window takes the value 1.
            /// </summary>
            Level = 0,
            Window
        };

        /// <summary>
        /// External probe identifier enumeration.
        /// </summary>
        public enum Probe : short
        {
            None = 0x00,
            CurrentClamp_10A = 0x01,
            CurrentClamp_1000A = 0x02,
            TemperatureSensor = 0x03,
            CurrentMeasuringDevice = 0x04,
            PressureSensor_50BAR = 0x05,
            PressureSensor_5BAR = 0x06,
            OpticalSwitch = 0x07,
            /// <summary>
            /// Unknown and MaxProbes share the value 8.
            /// </summary>
            Unknown = 0x08,
            MaxProbes = 0x08
        };

        /// <summary>
        /// Backed by int, unlike the short-backed enums here, and passed as such to
        /// ps4000SetChannel. The numbers are the driver's range codes and must not be renumbered.
        /// Voltage ranges run 3 to 12 and resistance ranges 13 to 17, and both go through the same
        /// SetChannel call.
        /// </summary>
        public enum Range : int
        {
            Range100mV = 3,
            Range200mV = 4,
            Range500mV = 5,
            Range1V = 6,
            Range2V = 7,
            Range5V = 8,
            Range10V = 9,
            Range20V = 10,
            Range50V = 11,
            Range100V = 12,
            Resistance100R = 13,
            Resistance1K = 14,
            Resistance10K = 15,
            Resistance100K = 16,
            Resistance1M = 17,
        }

        /// <summary>
        /// Channel information enumeration.
        /// </summary>
        public enum ChannelInfo : short
        {
            /// <summary>
            /// Implicit order is irrelevant here, because every member is numbered explicitly.
            /// </summary>
            Ranges = 0,
            Resistances = 1,
            Accelerometer = 2,
            Probes = 3
        };

        /// <summary>
        /// ETS mode enumeration.
        /// </summary>
        public enum EtsMode : short
        {
            Off = 0,
            Fast = 1,
            Slow = 2,
            /// <summary>
            /// ModesMax takes the next value, 3.
            /// </summary>
            ModesMax
        };
        
        /// <summary>
        /// Streaming available callback.
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="noOfSamples"></param>
        /// <param name="startIndex"></param>
        /// <param name="overflow"></param>
        /// <param name="triggerAt"></param>
        /// <param name="triggered"></param>
        /// <param name="autoStop"></param>
        /// <param name="pParameter"></param>
        public delegate void ps4000StreamingReady(
                                                            short handle,
                                                            int noOfSamples,
                                                            uint startIndex,
                                                            short overflow,
                                                            uint triggerAt,
                                                            short triggered,
                                                            short autoStop,
 	                                                        ref IntPtr pParameter
                                                        );

        /// <summary>
        /// Data available callback.
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="numSamples"></param>
        /// <param name="overflow"></param>
        /// <param name="triggerAt"></param>
        /// <param name="triggered"></param>
        /// <param name="pParameter"></param>
        public delegate void ps4000DataReady(
                                                            short handle,
                                                            int numSamples,
                                                            short overflow,
                                                            uint triggerAt,
                                                            short triggered,
 	                                                        ref IntPtr pParameter
                                                        );

        /// <summary>
        /// Block collection callback.
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="status"></param>
        /// <param name="pParameter"></param>
        public delegate void ps4000BlockReady( short handle, PS4000Driver.ErrorCode status, ref IntPtr pParameter );

        /// <summary>
        /// Trigger channel conditions structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct TriggerConditions
        {
            /// <summary>
            /// Sequential with Pack = 1, and each field is a 16-bit enum, so the struct is 7 x 2 =
            /// 14 bytes. The field order is the layout the driver reads, so fields must not be
            /// reordered.
            /// </summary>
            public TriggerState channelA;
            public TriggerState channelB;
            public TriggerState channelC;
            public TriggerState channelD;
            public TriggerState external;
            public TriggerState aux;
            public TriggerState pulseWidthQualifier;
        };

        /// <summary>
        /// Trigger channel properties structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct TriggerChannelProperties
        {
            /// <summary>
            /// With Pack = 1 the six 2-byte fields make a 12-byte struct in this exact order. The
            /// driver reads it by address, so the field order and types must stay as they are.
            /// </summary>
            public short thresholdUpper;                    // outer limit above which the trigger will fire.
            public ushort thresholdUpperHysteresis;  		// hysteresis above `thresholdUpper`
            public short thresholdLower;                    // lower limit below which the trigger will fire. This is
            // ignored if `mode` is set to `THRESHOLD_MODE.LEVEL`
            public ushort thresholdLowerHysteresis;  		// hysteresis below `thresholdLower`
            public Channel channel; 						// channel for which these proprties apply
            public ThresholdMode thresholdMode;              // level or window mode
        };

        #region Private Variables

        // Handle to the scope
        public short _handle = -1;

        /// <summary>
        /// Condition that flags ownwership of unmanaged resources.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Sample buffers held in place while the driver may write into them, one per channel.
        /// </summary>
        private readonly Dictionary<Channel, GCHandle> _pinnedBuffers = new Dictionary<Channel, GCHandle>();

        /// <summary>
        /// Unmanaged slot holding the block callback parameter until the driver invokes the callback.
        /// </summary>
        private IntPtr _blockParameter = IntPtr.Zero;

        /// <summary>
        /// Used both as the StringBuilder capacity and as the length reported to the driver. An
        /// info string can therefore hold at most 255 characters.
        /// </summary>
        private const short _NUM_UNIT_INFO_CHARS = 255;
        /// <summary>
        /// Every import below resolves against this file name through the normal Windows DLL
        /// search.
        /// </summary>
        private const string _DRIVER_FILENAME = "ps4000.dll";

        #endregion

        #region Private DLL Method imports

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000ApplyFix")]
        private static extern ErrorCode ps4000ApplyFix(  Int32 fix, Int16 value );

        /// <summary>
        /// The driver writes the new unit handle through this reference.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000OpenUnit")]
        private static extern ErrorCode ps4000OpenUnit( ref Int16 handle );

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000CloseUnit")]
        private static extern ErrorCode ps4000CloseUnit( Int16 handle );

        /// <summary>
        /// DllImport defaults to ANSI, so the StringBuilder is marshalled as a writable char
        /// buffer. requiredSize comes back holding the length the driver needs.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000GetUnitInfo")]
        private static extern ErrorCode ps4000GetUnitInfo( Int16 handle, StringBuilder info, Int16 infoLength, ref Int16 requiredSize, InfoType ps4000InfoType );

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000SetChannel")]
        private static extern ErrorCode ps4000SetChannel( Int16 handle, Channel channel, Enabled enabled, Coupling dc, Range range );

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000GetTimebase")]
        private static extern ErrorCode ps4000GetTimebase( Int16 handle, UInt32 timebase, Int32 numSamples, ref Int32 nsInterval, Int16 oversample, ref Int32 maxSamples, UInt16 segmentIndex );

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000SetTriggerChannelConditions")]
        private static extern ErrorCode ps4000SetTriggerChannelConditions(Int16 handle, ref TriggerConditions conditions, Int16 nConditions );

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000SetTriggerChannelDirections")]
        private static extern ErrorCode ps4000SetTriggerChannelDirections(Int16 handle, ThresholdDirection channelA, ThresholdDirection channelB, ThresholdDirection channelC, ThresholdDirection channelD, ThresholdDirection ext, ThresholdDirection aux );

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000SetTriggerChannelProperties")]
        private static extern ErrorCode ps4000SetTriggerChannelProperties(Int16 handle, ref TriggerChannelProperties channelProperties, Int16 nChannelProperties, Int16 auxOutputEnable, int autoTriggerMilliseconds );

        /// <summary>
        /// The delegate is marshalled as a native function pointer that the driver calls later.
        /// </summary>
        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000RunBlock")]
        private static extern ErrorCode ps4000RunBlock( Int16 handle, Int32 numPreTriggerSamples, Int32 numPostTriggerSamples, uint timebase, Int16 oversample, ref Int32 timeIndisposedMs, UInt16 segmentIndex, ps4000BlockReady BlockReadyFunction, ref IntPtr parameter );

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000RunBlock")]
        private static extern ErrorCode ps4000RunBlock( Int16 handle, Int32 numPreTriggerSamples, Int32 numPostTriggerSamples, uint timebase, Int16 oversample, ref Int32 timeIndisposedMs, UInt16 segmentIndex, ps4000BlockReady BlockReadyFunction, IntPtr parameter );

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000RunStreaming")]
        private static extern ErrorCode ps4000RunStreaming( Int16 handle, ref uint sampleInterval, TimeUnits sampleIntervalTimeUnits, uint maxPreTriggerSamples, uint maxPostTriggerSamples, Int16 autoStop, uint downSampleRatio, uint overviewBufferSize );

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000Stop")]
        private static extern ErrorCode ps4000Stop( Int16 handle );

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000GetValues")]
        private static extern ErrorCode ps4000GetValues( Int16 handle, uint startIndex, ref uint numSamples, uint downSampleRatio, RatioMode downSampleRatioMode, ushort segmentIndex, ref Int16 overflow );

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000GetStreamingLatestValues")]
        private static extern ErrorCode ps4000GetStreamingLatestValues(Int16 handle, ps4000StreamingReady lpPs4000Ready, ref IntPtr pParameter);

        [DllImport(_DRIVER_FILENAME, EntryPoint = "ps4000SetDataBuffer")]
        private static extern ErrorCode ps4000SetDataBuffer( Int16 handle, Channel channel, [ MarshalAs(UnmanagedType.LPArray, SizeConst=100)] short[] buffer, Int32 bufferLth );

        #endregion

        #region Public Properties
        /// <summary>
        /// Holds the last native return from the wrapper calls, or DeviceNotFound as set by Stop
        /// when no unit is open. Callers read it after a false return to decide how to recover.
        /// </summary>
        public ErrorCode ScopeErrorCode { get; set; }
        #endregion
        #region Private Methods

        /// <summary>
        /// Helper function to get information about a device given an info id
        /// </summary>
        /// <param name="info">the info type being requested about the device</param>
        private string GetInfo( InfoType info )
        {
            // Object used to store the result
            StringBuilder dump = new StringBuilder( _NUM_UNIT_INFO_CHARS );

            // The driver overwrites this with the length it needs, and that length is not used
            // afterwards.
            Int16 sizeRequired = _NUM_UNIT_INFO_CHARS;

            // Get the property
            CheckRet( ps4000GetUnitInfo( _handle, dump, _NUM_UNIT_INFO_CHARS, ref sizeRequired, info ), "ps4000GetUnitInfo" );

            // Return the property
            return dump.ToString( );
        }


        /// <summary>
        /// Returns Opened and never throws.
        /// </summary>
        private bool CheckOpened()
        {
            return Opened;
        }

        /// <summary>
        /// The message carries only the function name, not the returned code.
        /// </summary>
        private void CheckRet(ErrorCode ret, string func)
        {
            if (ret != ErrorCode.Ok)
                throw new PicoException(string.Format("The call to {0} returned an error", func));
        }
        #endregion


        /// <summary>
        /// Returns true whatever the driver reports. The driver's result is only in ScopeErrorCode.
        /// </summary>
        public bool ApplyFix()
        {
            this.ScopeErrorCode = ps4000ApplyFix(0x1CED9168, 4582);
            return true;
         }

        /// <summary>
        /// Opens the first device found.
        /// </summary>
        public bool Open()
        {
            // The driver writes directly into _handle, so Opened reflects whatever handle it left
            // there.
            this.ScopeErrorCode = ps4000OpenUnit(ref _handle);

            return Opened;
        }

        /// <summary>
        /// Closes the device.
        /// </summary>
        public void Close()
        {
            // The driver is called only for a handle above 0, and its result is not stored in
            // ScopeErrorCode.
            if (Opened)
                ps4000CloseUnit(_handle);

            // The handle is reset even when nothing was open, so a repeated Close makes no further
            // driver call.
            _handle = -1;
        }


        #region Properties

        public bool Opened
        {
            // Only a positive handle counts as open. Both -1 (closed) and a zero or negative value
            // left by a failed open read as false.
            get { return _handle > 0; }
        }

        public string DriverVersion
        {
            // Each of these properties calls the driver on every read and throws PicoException on
            // a non-Ok return.
            get { return GetInfo( InfoType.DriverVersion ); }
        }

        public string UsbVersion
        {
            get { return GetInfo( InfoType.UsbVersion ); }
        }

        public string HardwareVersion
        {
            get { return GetInfo(InfoType.HardwareVersion); }
        }

        public string VariantInfo
        {
            get { return GetInfo(InfoType.VariantInfo); }
        }

        public string Serial
        {
            get { return GetInfo(InfoType.BatchAndSerial); }
        }

        public string CalibrationDate
        {
            get { return GetInfo(InfoType.CalibrationDate); }
        }

        public ErrorCode Error
        {
             // Enum.Parse accepts a member name or a number. Text that is neither throws
             // ArgumentException, and a number with no matching member still converts without
             // error.
             get { return (ErrorCode)Enum.Parse(typeof(ErrorCode), GetInfo(InfoType.ErrorCode)); }
        }

        public string KernelDriverVersion
        {
            get { return GetInfo(InfoType.KernelDriverVersion); }
        }

        #endregion

        #region SetChannel

        /// <summary>
        /// Each wrapper below returns true only for ErrorCode.Ok and leaves the failing code in
        /// ScopeErrorCode.
        /// </summary>
        public bool SetChannel( Channel channel, Enabled enabled, Coupling dc, Range range )
        {
            CheckOpened();
            this.ScopeErrorCode = ps4000SetChannel(_handle, channel, enabled, dc, range);
             
            return ScopeErrorCode == ErrorCode.Ok;
        }

        #endregion

        #region GetTimebase
        /// <summary>
        /// nsInterval and maxSamples are outputs written by the driver.
        /// </summary>
        public bool GetTimebase(UInt32 timebase, Int32 numSamples, ref Int32 nsInterval, Int16 oversample, ref Int32 maxSamples, UInt16 segmentIndex)
        {
            CheckOpened();
            this.ScopeErrorCode = ps4000GetTimebase(_handle, timebase, numSamples, ref nsInterval, oversample, ref maxSamples, segmentIndex);
            return ScopeErrorCode == ErrorCode.Ok;
        }

        #endregion
        #region SetTriggerChannelConditions
        /// <summary>
        /// conditions is passed by address, and nConditions is the count of structs the driver
        /// reads from that address.
        /// </summary>
        public bool SetTriggerChannelConditions(ref TriggerConditions conditions, Int16 nConditions)
        {
            CheckOpened();
            this.ScopeErrorCode = ps4000SetTriggerChannelConditions(_handle, ref conditions, nConditions);
            return ScopeErrorCode  == ErrorCode.Ok;
        }

        #endregion

        #region SetTriggerChannelDirections
        public bool SetTriggerChannelDirections(ThresholdDirection channelA, ThresholdDirection channelB, ThresholdDirection channelC, ThresholdDirection channelD, ThresholdDirection ext, ThresholdDirection aux)
        {
            CheckOpened();
            this.ScopeErrorCode = ps4000SetTriggerChannelDirections(_handle, channelA, channelB, channelC, channelD, ext, aux);
            return ScopeErrorCode == ErrorCode.Ok;
        }
        #endregion

        #region SetTriggerChannelProperties
        /// <summary>
        /// channelProperties is passed by address, and nChannelProperties is the count of structs
        /// the driver reads from it.
        /// </summary>
        public bool SetTriggerChannelProperties(ref TriggerChannelProperties channelProperties, Int16 nChannelProperties, Int16 auxOutputEnable, Int32 autoTriggerMilliseconds)
        {
            CheckOpened();
            this.ScopeErrorCode = ps4000SetTriggerChannelProperties(_handle, ref channelProperties, nChannelProperties, auxOutputEnable, autoTriggerMilliseconds);
            return ScopeErrorCode == ErrorCode.Ok;
        }
        #endregion

        #region RunBlock
        /// <summary>
        /// The driver calls blockReadyFunction after this method returns. The caller must keep the
        /// delegate referenced until then, because the garbage collector may collect a delegate
        /// once the native call has returned. timeIndisposedMs is written by the driver.
        /// </summary>
        public bool RunBlock(Int32 numPreSamples, Int32 numPostSamples, UInt32 timebase, Int16 oversample, ref Int32 timeIndisposedMs, UInt16 segmentIndex, ps4000BlockReady blockReadyFunction, ref IntPtr parameter)
        {
            CheckOpened();
            if (_blockParameter == IntPtr.Zero)
                _blockParameter = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(_blockParameter, parameter);
            this.ScopeErrorCode = ps4000RunBlock(_handle, numPreSamples, numPostSamples, timebase, oversample, ref timeIndisposedMs, segmentIndex, blockReadyFunction, _blockParameter);
            return ScopeErrorCode == ErrorCode.Ok;
        }
        #endregion

        #region RunStreaming

        /// <summary>
        /// sampleInterval is passed by reference, so the driver can write back the interval it
        /// applies.
        /// </summary>
        public bool RunStreaming(ref uint sampleInterval, TimeUnits sampleIntervalTimeUnits, uint maxPreTriggerSamples, uint maxPostTriggerSamples, short autoStop, uint downSampleRatio, uint overviewBufferSize)
        {

            CheckOpened();
            this.ScopeErrorCode = ps4000RunStreaming(_handle, ref sampleInterval, sampleIntervalTimeUnits, maxPreTriggerSamples, maxPostTriggerSamples, autoStop, downSampleRatio, overviewBufferSize);
            return ScopeErrorCode == ErrorCode.Ok;
        }

        #endregion

        #region GetStreamingValues

        /// <summary>
        /// The delegate must stay referenced by the caller for as long as the driver may invoke it.
        /// </summary>
        public bool GetStreamingValues(ps4000StreamingReady lpPs4000Ready, ref IntPtr pParameter)
        {
            CheckOpened();
            this.ScopeErrorCode = ps4000GetStreamingLatestValues(_handle, lpPs4000Ready, ref pParameter);
            return ScopeErrorCode == ErrorCode.Ok;
        }
        #endregion

        #region SetDataBuffer

        public bool SetDataBuffer(Channel channel,ref short [] buffer, int bufferLth)
        {
            CheckOpened();
            // bufferLth is the sample count the driver is told the buffer holds.
            GCHandle previous;
            bool hadPrevious = _pinnedBuffers.TryGetValue(channel, out previous);
            _pinnedBuffers[channel] = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            this.ScopeErrorCode = ps4000SetDataBuffer(_handle, channel, buffer, bufferLth);
            if (hadPrevious)
                previous.Free();
            return ScopeErrorCode == ErrorCode.Ok;
        }
        #endregion

        #region GetValues

        /// <summary>
        /// numSamples goes in as a request and comes back as written by the driver. overflow is an
        /// output.
        /// </summary>
        public bool GetValues(uint startIndex, ref uint numSamples, uint downSampleRatio, RatioMode downSampleRatioMode, ushort segmentIndex, ref short overflow)
        {
            CheckOpened();
            this.ScopeErrorCode = ps4000GetValues(_handle, startIndex, ref numSamples, downSampleRatio, downSampleRatioMode, segmentIndex, ref overflow);
            return ScopeErrorCode == ErrorCode.Ok;
        }

        #endregion

        #region Stop

        /// <summary>
        /// Unlike the other wrappers, this one checks Opened itself. With no unit open it skips the
        /// driver and reports DeviceNotFound.
        /// </summary>
        public bool Stop()
        {
           ScopeErrorCode = ErrorCode.Ok;
            if (CheckOpened())
            {
                ScopeErrorCode = ps4000Stop(_handle);
            }
            else
            {
                ScopeErrorCode = ErrorCode.DeviceNotFound;
            }
            return ScopeErrorCode == ErrorCode.Ok;
        }
        #endregion


        #region Dispose Members

        /// <summary>
        /// Runs only when Dispose was never called, and then on the finalizer thread.
        /// </summary>
        ~PS4000Driver()
        {
            Dispose();
        }

        /// <summary>
        /// _disposed makes Close run at most once. SuppressFinalize stops the finalizer from
        /// repeating the work.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                Close();

                foreach (GCHandle pinned in _pinnedBuffers.Values)
                    pinned.Free();
                _pinnedBuffers.Clear();
                if (_blockParameter != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(_blockParameter);
                    _blockParameter = IntPtr.Zero;
                }

                _disposed = true;

                GC.SuppressFinalize(this);
            }
        }

        #endregion
    }

}
