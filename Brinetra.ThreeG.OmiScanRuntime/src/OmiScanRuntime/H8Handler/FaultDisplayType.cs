/*
 * How a fault code is displayed: hex, P-code, decimal or BCD. 0 means Invalid.
 */
using System;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;


namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
	public enum FaultDisplayType 
	{
		Invalid=0,
		Hex=1,
		PCode=2,
		Decimal=3,
		BCD=4
	};    
}
