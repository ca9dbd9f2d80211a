/*
 * Codes for the identification items that can be requested. They run in sequence from 0x00 to
 * 0x12, and Everything (0xff) stands outside that range.
 */
using System;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    public enum VehicleInfoType
    {
        PROMId = 0x00,
        ManPartNumber = 0x01,
        SoftwareNumber = 0x02,                  // 4 Byte
        SoftwareVersion = 0x03,
        HardwareNumber = 0x04,
        HardwareVersion = 0x05,
        SupplierPartNumber = 0x06,
        EngineType = 0x07,
        VIN = 0x08,
        DiagnosticDataId = 0x09,
        CalibrationId = 0x0a,
        CalibrationNumber = 0x0b,
        CMName = 0x0c,
        SupplierName = 0x0d,
        ManufactureDate = 0x0e,
        ChassisNumber = 0x0f,
        CodingNumber = 0x10,
        CodingUnitNumber = 0x11,
        MapNumber = 0x12,
        Everything = 0xff
    }
}
