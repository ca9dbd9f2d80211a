/*
 * Names the connection modes; each nonzero mode is a distinct bit value, and zero means none.
 */
namespace ConfigurationUtility
{
    public enum ConnectionModes 
    {
        NotInUse = 0,
        BrinetraBluetoothRadio = 0x1,
        BrinetraWired = 0x2,
        SindriBluetoothClassic = 0x10,
        SindriCypressUSB = 0x20
    }

}
