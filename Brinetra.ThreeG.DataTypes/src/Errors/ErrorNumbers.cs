/*
 * Gathers the program's error numbers as ErrorNumberType constants, one static class (some nested)
 * per part of the program, reached as e.g. ErrorNumbers.ECUMODEL.GENERIC_ERROR. Each value is
 * eight hex digits: a top digit, three digits naming the group, then a count from 0001 within the
 * group, as in 0x20030002. Error writes the number in that eight-digit form both in ToString and
 * in its XML report. All values here differ, but some differ only in the top digit.
 */
namespace Brinetra.ThreeG.DataTypes.Errors
{
    // Named error numbers grouped by the part that raises them. Each is an ErrorNumberType, so it
    // is handed to an Error as it stands; the group bits follow ErrorNumberType (0x1: comms).

    public static class ErrorNumbers
    {
        public static class ECUMODEL
        {
            public const ErrorNumberType GENERIC_ERROR = (ErrorNumberType)0x20030001;
            public const ErrorNumberType NO_LIVE_DATA_AVAILABLE = (ErrorNumberType)0x20030002;
        }

        /// <summary>
        /// DATA and H8ErrorNumbers both use group 004; only the top digit, 2 here and 1 there,
        /// tells their numbers apart.
        /// </summary>
        public static class DATA
        {
            public const ErrorNumberType FREEZE_FRAME_DATA_NOT_EXISTING = (ErrorNumberType)0x20040001;
        }
    }

    /// <summary>
    /// ErrorNumbersH8 is separate from H8ErrorNumbers in the Errors.H8 namespace and has its own
    /// group, 0x2008.
    /// </summary>
    public static class ErrorNumbersH8
    {
        public const ErrorNumberType CriticalApplicationModelTypeNull = (ErrorNumberType)0x20080001;
    }

    public static class BrinetraErrorNumbers
    {
        public static class REMOTECOMMANDS
        {
            public const ErrorNumberType ACTIVATION_CLASS_ERROR = (ErrorNumberType)0x20090001;
            public const ErrorNumberType ACTIVATION_CLASS_INSTANTIATION_ERROR = (ErrorNumberType)0x20090002;
        }
    }

    /// <summary>
    /// Seven numbers, 0x200A0001 to 0x200A0007, in declaration order.
    /// </summary>
    public static class ErrorNumber
    {
        public const ErrorNumberType ErrorInvalidInput = (ErrorNumberType)0x200A0001;
        public const ErrorNumberType ErrorNotImplementedAtThisLayer = (ErrorNumberType)0x200A0002;
        public const ErrorNumberType ErrorProceduralIssue = (ErrorNumberType)0x200A0003;
        public const ErrorNumberType ErrorProcessToJump = (ErrorNumberType)0x200A0004;
        public const ErrorNumberType NumberErrorType002Failure = (ErrorNumberType)0x200A0005;
        public const ErrorNumberType NumberErrorType004Failure = (ErrorNumberType)0x200A0006;
        public const ErrorNumberType STE_AL_MODEL_OBDGENERAL_POPULATING_LIST_ERROR = (ErrorNumberType)0x200A0007;

        /// <summary>
        /// Although nested in ErrorNumber, this number is in group 0x1005, not its parent's 0x200A.
        /// </summary>
        public static class GeneralFramework
        {
            public const ErrorNumberType Kwp2000Protocol = (ErrorNumberType)0x10050001;
        }
    }

    /// <summary>
    /// Hardware and Application both end in 0B0001 and differ only in the top digit.
    /// </summary>
    public static class ErrorNumberLayerType
    {
        public const ErrorNumberType Hardware = (ErrorNumberType)0x100B0001;
        public const ErrorNumberType Application = (ErrorNumberType)0x200B0001;
        public const ErrorNumberType ComplianceViolation = (ErrorNumberType)0x200B0002;
    }

    public static class ErrorCodes
    {
        public const ErrorNumberType VCI_CONNECT_FAILED = (ErrorNumberType)0x100C0001;
        public const ErrorNumberType VCI_COMMS_FAILED = (ErrorNumberType)0x100C0002;
        public const ErrorNumberType APP_FAIL_MESSAGEBOX = (ErrorNumberType)0x200C0001;
    }

    public static class ErroNumbersVehicleSelection
    {
        public const ErrorNumberType VEHICLE_SELECTION_INITIALISE = (ErrorNumberType)0x200D0001;
        public const ErrorNumberType VEHICLE_SELECTION_KTYPNR_SEARCH = (ErrorNumberType)0x200D0002;
        public const ErrorNumberType VEHICLE_SELECTION_MENU_RESET = (ErrorNumberType)0x200D0003;
        public const ErrorNumberType VEHICLE_SELECTION_MENU_UP = (ErrorNumberType)0x200D0004;
        public const ErrorNumberType VEHICLE_SELECTION_SET_SELECTED_SYSTEM_DETAILS = (ErrorNumberType)0x200D0005;
    }

    /// <summary>
    /// ERR_DO_COMMS differs from ERR_INVALID_ECU_OBJECT only in its top digit, 1 against 2.
    /// </summary>
    public static class AppLayerErrorNumbers
    {
        public const ErrorNumberType ERR_INVALID_ECU_OBJECT = (ErrorNumberType)0x200E0001;
        public const ErrorNumberType ERR_DO_COMMS = (ErrorNumberType)0x100E0001;
        public const ErrorNumberType ERR_INVALID_ROUTINE = (ErrorNumberType)0x200E0002;
    }
}

namespace Brinetra.ThreeG.DataTypes.Errors.H8
{
    /// <summary>
    /// Numbers of the errors met starting and stopping the H8 interface.
    /// </summary>
    public static class H8ErrorNumbers
    {
        /// <summary>
        /// This group counts from 0005, not from 0001.
        /// </summary>
        public const ErrorNumberType VciStopFailure = (ErrorNumberType)0x10040005;
        public const ErrorNumberType VciStartFailure = (ErrorNumberType)0x10040006;
    }
}
