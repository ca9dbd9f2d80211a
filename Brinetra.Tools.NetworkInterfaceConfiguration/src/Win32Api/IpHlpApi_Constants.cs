/*
 * Size limits, status codes and adapter type codes from the IP Helper API, used as SizeConst
 * values in the interop structures and as status checks in IpHlpApiHelper.
 */
namespace Brinetra.Tools.NetworkInterfaceConfiguration.Win32Api
{
    internal class IpHlpApi_Constants
    {
        internal const int MAXLEN_IFDESCR = 256;
        internal const int MAXLEN_PHYSADDR = 8;
        internal const int MAX_INTERFACE_NAME_LEN = 256;
        internal const int MAX_HOSTNAME_LEN = 128;
        internal const int MAX_DOMAIN_NAME_LEN = 128;
        internal const int MAX_SCOPE_ID_LEN = 256;
        internal const int MAX_ADAPTER_NAME = 128;
        internal const int MAX_ADAPTER_DESCRIPTION_LENGTH = 128;
        /// <summary>
        /// GetAdaptersInfo returns this status when the buffer passed is too small, and noError
        /// accepts it only together with a positive required size.
        /// </summary>
        internal const int ERROR_BUFFER_OVERFLOW = 111;
        internal const int MAX_ADAPTER_NAME_LENGTH = 256;
        internal const int MAX_ADAPTER_ADDRESS_LENGTH = 8;


        internal const int MIB_IF_TYPE_OTHER = 1;
        internal const int MIB_IF_TYPE_ETHERNET = 6;
        internal const int MIB_IF_TYPE_TOKENRING = 9;
        internal const int MIB_IF_TYPE_FDDI = 15;
        internal const int MIB_IF_TYPE_PPP = 23;
        internal const int MIB_IF_TYPE_LOOPBACK = 24;
        internal const int MIB_IF_TYPE_SLIP = 28;
    }
}
