using System.Collections.Generic;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// List identifiers. SELLATIXResultsListEOBDPerformance (0x01) is the only value below 0x10, and
    /// SELLATIXListNone is 0xff.
    /// </summary>
    internal enum ListIds
    {
        SELLATIXListNone = 0xff,              // No list exists
        SELLATIXListEOBDNONCONT = 0x10,       // List of non-continuous items 
        SELLATIXListEOBD02TEST = 0x11,        // List of IDs for non-continuous O2 tests 
        SELLATIXListEOBDO2RESULT = 0x12,      // List of results for O2 sensor tests 
        SELLATIXListEOBDSYSTCONTROL = 0x13,   // List of Items for system control
        SELLATIXListFreezeFrameDTC = 0x14,    // List of Freeze frame items 
        SELLATIXListEOBDVEHICLE = 0x15,       // List of vehicle items 
        SELLATIXListEOBDM6MONGRP = 0x16,      // List of mode 6 group monitors 
        SELLATIXListEOBDM6MONITOR = 0x17,     // List of items that are monitored for a Mode 6 item 
        SELLATIXListEOBDM6TEST = 0x18,        // List of items that are tested for a Mode 6 item 
        SELLATIXListEOBDECUIDS = 0x19,        // List of ECU ids
        SELLATIXListEOBDPERFORMANCE = 0x1A,   // List of performance monitor tests
        SELLATIXListPSASELECTECU = 0x20,      // New PSA Ident data ECU selection
        SELLATIXListPSAECUIDENTDATA = 0x21,   // PSA Ident data view data using generic (20) screen parser
        SELLATIXListECMDATA = 0x30,			 // List of live data for ECM
        SELLATIXListM2JInjectors = 0x33,		 // M2J Injectors
        SELLATIXListM2JCoils = 0x34,			 // M2J Coils
        SELLATIXListBosch57ABS = 0x37,        //New ABS 
        SELLATIXResultsListEOBDPerformance = 0x01
    }

    /// <summary>
    /// Result list ids reuse the ListIds values. The ECU data entries follow on from 0x30: 0x30,
    /// 0x31, 0x32.
    /// </summary>
    internal enum ResultListIds
    {
		EOBDO2SensorResults = (int)ListIds.SELLATIXListEOBDO2RESULT,
		EOBDECUIds = (int)ListIds.SELLATIXListEOBDECUIDS,
		EOBDPerformance = (int)ListIds.SELLATIXListEOBDPERFORMANCE,
		PSAECUIdentData = (int)ListIds.SELLATIXListPSAECUIDENTDATA,
		MEMS3ECUData = (int)ListIds.SELLATIXListECMDATA,	
		EMS2000ECUData = (int)ListIds.SELLATIXListECMDATA + 1,
		EDC15MECUData = (int)ListIds.SELLATIXListECMDATA + 2
    }
}
