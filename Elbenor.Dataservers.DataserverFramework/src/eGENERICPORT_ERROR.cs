/*
 * Numeric error codes for the port layer, grouped in blocks that start at round base values. Only
 * the bases have explicit values, and each member after a base counts up by one from it.
 */
namespace Elbenor.Dataservers.DataserverFramework
{
    public enum eGENERICPORT_ERROR
    {
        DEVICE_OK = 0,              // Device OK
        /// <summary>
        /// This block has no members.
        /// </summary>
        GENERICERROR_BASE = 100,    // Generic Errors

        /// <summary>
        /// Inserting a member inside a block renumbers every member after it in that block, because
        /// only the bases are fixed.
        /// </summary>
        GENERICPORT_BASE = 1000,    // GenericPort Errors
        GENERICPORT_NO_DLL,         // 1001
        GENERICPORT_BAD_DLL,        // 1002
        GENERICPORT_NO_DEVICE,      // 1003

        COMM_BASE = 1100,           // Comm port Errors
        COMM_MODE,                  // 1101
        COMM_BREAK,                 // 1102
        COMM_FRAME,                 // 1103
        COMM_IO_ERROR,              // 1104
        COMM_OVERRUN,               // 1105
        COMM_RX_OVER,               // 1106
        COMM_RX_PARITY,             // 1107
        COMM_TX_FULL,               // 1108

        TOSHIBA_BT_BASE = 1200,     // Toshiba BT stack errors
        TOSHIBA_BT_MANAGER,         // 1201
        TOSHIBA_BT_CONNECT,         // 1202
        TOSHIBA_BT_CREATE,          // 1203
        TOSHIBA_BT_ADDRESS,         // 1204
        TOSHIBA_BT_NOTIFY,          // 1205
        TOSHIBA_BT_HANDLE,          // 1206
        TOSHIBA_BT_TIMEOUT,         // 1207

        WIDCOMM_BT_BASE = 1300,     // Widcomm BT stack errors
        WIDCOMM_BT_ADDRESS,         // 1301
        WIDCOMM_ERROR,              // 1302

        MICROSOFT_BT_BASE = 1400,   // Microsoft BT stack errors
        MICROSOFT_BT_ADDRESS,       // 1401
        MICROSOFT_BT_ERROR,         // 1402


    }
}
