/*
 * Flags enum of data categories, each a distinct power of two from 1 up to 33554432, so values
 * combine with |. For example, Actuator | LiveDataItem is 8192 + 65536 = 73728.
 */
using System;

namespace Brinetra.ThreeG.DataTypes
{
    [Flags]
    public enum ThreeGDataType
    {
        /// <summary>
        /// None is 0, so HasFlag(None) is true for every value; to test for no flags, compare with
        /// None for equality.
        /// </summary>
        None = 0,
        Brinetra = 1,
        TecDoc = 2,
        Diagnostic = 4,
        FastCheckAbs = 8,
        FastCheckAirbag = 16,
        FastCheckBattery = 32,
        FastCheckClimate = 64,
        FastCheckEngine = 128,
        FastCheckEpb = 256,
        FastCheckGearbox = 512,
        FastCheckSas = 1024,
        FastCheckService = 2048,
        FastCheckTpms = 4096,
        Actuator = 8192,
        GuidedRoutine = 16384,
        EcuIdentification = 32768,
        LiveDataItem = 65536,
        FastCheckEOBD = 131072,
        Engineering = 262144,
        Coverage = 524288,
        GlobalScan = 1048576,
        FastCheckBody = 2097152,
        FastCheckDPF = 4194304,
        Rvd = 8388608,
        BroadcastItem = 16777216,
        // Names the callers use: new values first, then names for values above.
        ArrayValue = 33554432,
        IdentDataType = EcuIdentification
    }
}
