/*
 * Unsigned step codes for a programming run, numbered implicitly from PROGRAMMING_IDLE = 0 to
 * PROGRAMMING_COMPLETE = 34, with each numbered variant of a step kept as its own consecutive
 * member.
 */
namespace Brinetra.ThreeG.Runtime.CommsFramework.Downloader
{
    public enum ProgrammingTasks : uint
    {
        /// <summary>
        /// Values follow declaration order, so inserting or reordering a member renumbers every
        /// member after it and changes any stored or compared numeric code.
        /// </summary>
        PROGRAMMING_IDLE,
        INITIALISING_DOWNLOAD,
        CHECKING_PRECONDITIONS,
        CHECKING_PROGRAMMING_DEPENDANCIES,
        SECURITY_ACCESS,
        ERASING_BOOTLOADER,
        DOWNLOADING_SECONDARY_BOOTLOADER,
        DOWNLOADING_BOOTLOADER,
        VALIDATING_BOOTLOADER_CHECKSUM,
        ERASING_PROGRAM,
        ERASING_PROGRAM1,
        ERASING_PROGRAM2,
        ERASING_PROGRAM3,
        DOWNLOADING_PROGRAM,
        DOWNLOADING_PROGRAM1,
        DOWNLOADING_PROGRAM2,
        DOWNLOADING_PROGRAM3,
        DOWNLOADING_PROGRAM4,
        DOWNLOADING_PROGRAM5,
        VALIDATING_PROGRAM_CHECKSUM,
        VALIDATING_PROGRAM1_CHECKSUM,
        VALIDATING_PROGRAM2_CHECKSUM,
        VALIDATING_PROGRAM3_CHECKSUM,
        ERASING_CALIBRATION,
        DOWNLOADING_CALIBRATION,
        VALIDATING_CALIBRATION_CHECKSUM,
        CHECKING_ECU_CHECKSUM,
        CALCULATING_CHECKSUM,
        VALIDATING_CHECKSUM,
        VERIFYING_DOWNLOAD,
        WRITING_TUNE_HISTORY,
        RESETTING_ECU,
        RESETTING_ECU1,
        CHECKING_FAULT_CODES,
        PROGRAMMING_COMPLETE
    }
}
