using System;
using System.Runtime.InteropServices;

namespace Brinetra.Tools.NetworkInterfaceConfiguration.Win32Api
{
    /// <summary>
    /// Platform invoke declarations for the IP Helper library (iphlpapi.dll).
    /// </summary>
    internal static class ipHlpApi_dll
    {
        #region Public extern members
        /// <summary>
        /// Retrieves the network parameters for the local computer.
        /// </summary>
        /// <returns>Returns an error number, otherwise zero if successful. If the buffer is too small, call GetNetworkParams again with the returned size.</returns>
        [DllImport("iphlpapi.dll", CharSet = CharSet.Ansi)]
        internal extern static int GetNetworkParams(IntPtr pFixedInfo, ref UInt32 pBufOutLen);

        /// <summary>
        /// The GetInterfaceInfo function retrieves the list of adapters that can potentially have their IP address renewed or released.
        /// </summary>
        /// <returns>The GetInterfaceInfo function returns NO_ERROR if it successfully retrieves the list of adapters that can potentially have their IP address renewed or released. </returns>
        [DllImport("Iphlpapi.dll", CharSet = CharSet.Auto)]
        internal static extern int GetInterfaceInfo(byte[] PIfTableBuffer, ref int size);

        /// <summary>
        /// Releases an IPv4 DHCP client lease on the specified adapter. This function releases all TCP connections on that adapter and flushes the neighbor cache and route table on the adapter.
        /// </summary>
        [DllImport("Iphlpapi.dll", CharSet = CharSet.Auto)]
        internal static extern int IpReleaseAddress(ref IpHlpApi_Structures.IP_ADAPTER_INDEX_MAP AdapterInfo);

        /// <summary>
        /// Retrieves adapter information for the local computer into unmanaged memory that the
        /// caller allocates and frees. Like GetNetworkParams, it is normally called twice: first
        /// with a buffer that is too small or missing, so that it returns the required size in
        /// pBufOutLen, then again with a buffer of that size. CharSet.Ansi is needed because the
        /// adapter records hold single-byte character arrays, such as the adapter name and the
        /// description.
        /// </summary>
        [DllImport("iphlpapi.dll", CharSet = CharSet.Ansi)]
        internal extern static int GetAdaptersInfo(IntPtr pAdapterInfo, ref long pBufOutLen);

        /// <summary>
        /// Retrieves the interface to IPv4 address mapping table.
        /// </summary>
        [DllImport("iphlpapi.dll", SetLastError = true)]
        public static extern int GetIpAddrTable(IntPtr pIpAddrTable, ref int pdwSize, bool bOrder);

        /// <summary>
        /// Retrieves the IPv4 to physical address mapping table.
        /// </summary>
        [DllImport("iphlpapi.dll", SetLastError = true)]
        public static extern int GetIpNetTable(IntPtr pIpNetTable, ref int pdwSize, bool bOrder);
        #endregion
    }
}
