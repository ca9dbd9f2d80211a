using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.VCAND32
{
	/// <summary>
	/// Vector CAN device: CANcardXL-e VCAND device
	/// </summary>
	public class CANcardXLeDevice : VCAND32Device
	{
		/// <summary>
		/// Constructor that allocates a new device id and sets up the CANcardXL-e
		/// hardware type, CAN bus type and number of channels.
		/// </summary>
		/// <param name="error"></param>
		public CANcardXLeDevice(out Error error)
			: base(out error)
		{
			// The id counter is static on VCAND32Device, so every new device of any subclass takes
			// the next id; the pre-increment means the first device gets 1.
			_id = ++VCAND32Device._currentId;
			//Use '_hwType' of the CANcardXL-e hardware type
			_hwType = 43;
			// CAN bus type. If we connect to any other driver type, this channel will be invalid.
			_busType = 1;
			// A CANcardXL-e exposes four channels.
			_numberOfChannels = 4;
		}
	}
}
