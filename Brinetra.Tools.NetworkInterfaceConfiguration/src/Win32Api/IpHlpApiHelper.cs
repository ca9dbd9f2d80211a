using Brinetra.Tools.NetworkInterfaceConfiguration;
using Brinetra.Tools.NetworkInterfaceConfiguration.Win32Api;
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;

namespace Brinetra.Tools.NetworkInterfaceConfiguration.Win32Api
{
    /// <summary>
    /// This helper class is used to obtain simple network information such as network interface names and network interface detailed information
    /// by using DllImported IP HELP Api of which documentation can be found here: http://msdn.microsoft.com/en-us/library/aa366071(VS.85).aspx.
    /// </summary>
    public partial class IpHlpApiHelper
    {
        /// <summary>
        /// Win32 error code 122, which the size query of some IP Helper calls returns in place of
        /// ERROR_BUFFER_OVERFLOW.
        /// </summary>
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        /// <summary>
        /// Returns a dictionary where keys are interface id's and values are the <see cref="InterfaceDetails"/> of the interfaces that have a configured IP Address.
        /// </summary>
        /// <returns>Dictionary of guid (key), InterfaceDetails (value) pairs.</returns>
        internal static Dictionary<Guid, InterfaceDetails> GetConfiguredInterfaceDetails()
        {
            Dictionary<Guid, InterfaceDetails> ret = new Dictionary<Guid, InterfaceDetails>();

            var buffersize = 0;
            var ptr = IntPtr.Zero;

            IntPtr temp = IntPtr.Zero;

            // The first call with a zero size only asks for the needed buffer length; no adapters
            // at all leaves the dictionary empty.
            if (noError(GetAdaptersInfo(ptr, ref buffersize), buffersize))
            {
                ptr = Marshal.AllocHGlobal(buffersize);
                // Only a successful second call leaves adapter records to walk.
                var status = GetAdaptersInfo(ptr, ref buffersize);

                var ptr2 = status == 0 ? ptr : IntPtr.Zero;
                IpHlpApi_Structures.IP_ADAPTER_INFO info;
                while (ptr2 != IntPtr.Zero)
                {
                    // Adapters form a linked list through Next, which ends with IntPtr.Zero.
                    info = (IpHlpApi_Structures.IP_ADAPTER_INFO)Marshal.PtrToStructure(ptr2, typeof(IpHlpApi_Structures.IP_ADAPTER_INFO));

                    InterfaceDetails id = null;

                    IPAddress ipaddress = null;
                    IPAddress.TryParse(info.IpAddressList.IpAddress.Address, out ipaddress);

                    if (ipaddress != null && !ipaddress.Equals(IPAddress.Any))
                    {
                        id = new InterfaceDetails();
                        id.IPAddress = ipaddress;
                        id.Gateway = IPAddress.Parse(info.GatewayList.IpAddress.Address);

                        if (id.Gateway.Equals(IPAddress.Any))
                        {
                            // The gateway is copied through unmanaged memory and read back; the
                            // round trip gives back the same fields.
                            temp = Marshal.AllocHGlobal(Marshal.SizeOf(info.GatewayList));
                            Marshal.StructureToPtr(info.GatewayList, temp, true);

                            info.GatewayList = (IpHlpApi_Structures.IP_ADDR_STRING)Marshal.PtrToStructure(temp, typeof(IpHlpApi_Structures.IP_ADDR_STRING));
                            Marshal.FreeHGlobal(temp);

                            id.Gateway = IPAddress.Parse(info.GatewayList.IpAddress.Address);
                        }

                        IPAddress subnet = null;
                        IPAddress.TryParse(info.IpAddressList.IpMask.Address, out subnet);
                        id.Subnet = subnet;

                        // Name is AdapterName, the Guid string, not the connection name shown in
                        // the control panel.
                        id.Name = info.AdapterName;

                        id.Dhcp = info.DhcpEnabled == 1;

                        // AdapterName is a braced Guid string, which the Guid constructor accepts.
                        ret.Add(new Guid(info.AdapterName), id);
                    }

                    ptr2 = info.Next;
                }
                Marshal.FreeHGlobal(ptr);
            }
            return ret;
        }


        /// <summary>
        /// Returns the ARP table from IPHLPAPI.
        /// </summary>
        /// <returns>An array of MIB_IPNETROW struct instances, empty if the table cannot be obtained.</returns>
        internal static IpHlpApi_Structures.MIB_IPNETROW[] GetArpTable()
        {
            var buffersize = 0;
            var status = GetIpNetTable(IntPtr.Zero, out buffersize, false);
            if (noError(status, buffersize))
            {
                var buffer = Marshal.AllocHGlobal(buffersize);
                status = GetIpNetTable(buffer, out buffersize, false);
                if (status == 0)
                {
                    // The table starts with a 4-byte row count, and the rows follow at offset 4.
                    var Size = Marshal.ReadInt32(buffer);
                    var Rows = new IpHlpApi_Structures.MIB_IPNETROW[Size];
                    var Next = new IntPtr(buffer.ToInt64() + 4);
                    var RowType = typeof(IpHlpApi_Structures.MIB_IPNETROW);

                    for (var I = 0; I < Rows.Length; I++)
                    {
                        Rows[I] = (IpHlpApi_Structures.MIB_IPNETROW)Marshal.PtrToStructure(Next, RowType);
                        // Rows are packed back to back, so each step advances by the marshalled
                        // row size.
                        Next = new IntPtr(Next.ToInt64() + Marshal.SizeOf(RowType));
                    }
                    Marshal.FreeHGlobal(buffer);
                    return Rows;
                }
                Marshal.FreeHGlobal(buffer);
            }
            return new IpHlpApi_Structures.MIB_IPNETROW[] { };
        }


        /// <summary>
        /// Obtains IP Address information from the in-memory IPHLPAPI structure.
        /// </summary>
        /// <returns>array of MIB_IPADDRROW struct instances.</returns>
        internal static IpHlpApi_Structures.MIB_IPADDRROW[] GetIPAddrTable()
        {
            var memsize = 0;
            // Start as if the buffer was insufficient, the first call obtains the required size.
            var ret = ERROR_INSUFFICIENT_BUFFER;
            while (ret == ERROR_INSUFFICIENT_BUFFER)
            {
                // insufficient buffer error, must [re]try 
                var buffer = Marshal.AllocCoTaskMem(memsize);
                ret = GetIpAddrTable(buffer, ref memsize, 0);
                if (ret == 0)
                {
                    // no error, allocation succeeded...or 0 interfaces
                    var infos = new IpHlpApi_Structures.MIB_IPADDRROW[Marshal.ReadInt32(buffer)];
                    // create structure container,
                    var addr = new IntPtr(buffer.ToInt64() + 4);
                    // obtain pointer to first structure...
                    for (var i = 0; i < infos.Length; i++)
                    {
                        // load unmanaged data to managed array...
                        infos[i] = (IpHlpApi_Structures.MIB_IPADDRROW)Marshal.PtrToStructure(addr, typeof(IpHlpApi_Structures.MIB_IPADDRROW));
                        // move to next structure...
                        addr = new IntPtr(addr.ToInt64() + Marshal.SizeOf(typeof(IpHlpApi_Structures.MIB_IPADDRROW)));
                    }
                    Marshal.FreeCoTaskMem(buffer);
                    return infos;
                }
                Marshal.FreeCoTaskMem(buffer);
            }
            // Reached for any error other than buffer-too-small.
            throw new InvalidOperationException("IpHlpApiHelper::GetIPAddrTable::GetIpAddrTable function returned error #" + ret);
        }




        /// <summary>
        /// Simple helper method that returns true if status == 0 (no errors), or if the call reported a too small buffer together with the required <paramref name="size"/>.
        /// </summary>
        /// <param name="status">Any status.</param>
        /// <param name="size">Memory size required by the call.</param>
        /// <returns>true if noError else false.</returns>
        private static bool noError(int status, int size)
        {
            // Status 0 or a buffer error with a positive required size both mean the next call may
            // go ahead; a buffer error reporting size 0 counts as a failure.
            return status == 0 || ((status == IpHlpApi_Constants.ERROR_BUFFER_OVERFLOW || status == ERROR_INSUFFICIENT_BUFFER) && size > 0);
        }


        [DllImport("iphlpapi.dll", CharSet = CharSet.Auto)]
        private static extern int GetAdaptersInfo(IntPtr pAdapterInfo, ref int pOutBufLen);


        /// <summary>
        /// Declared here but never called.
        /// </summary>
        [DllImport("iphlpapi.dll", CharSet = CharSet.Auto)]
        private static extern int GetInterfaceInfo(IntPtr pIfTable, ref int dwOutBufLen);

        /// <summary>
        /// This method is used to realize an ARP table similar to the operating systems through Call to IpHlpApi GetIpNetTable.
        /// </summary>
        /// <param name="pIpNetTable">An IntPtr instance</param>
        /// <param name="pdwSize">32 bit integer value indicating the size of the structure pointed to by pIpNetTable</param>
        /// <param name="bOrder">Boolean, indicating whether or not table must be sorted or not.</param>
        /// <returns>error status.</returns>
        [DllImport("IPHlpApi.dll")]
        [return: MarshalAs(UnmanagedType.U4)]
        private static extern int GetIpNetTable(IntPtr pIpNetTable, [MarshalAs(UnmanagedType.U4)] out int pdwSize, bool bOrder);


        /// <summary>
        /// Obtains the current IP Address Table.
        /// </summary>
        /// <param name="pIpAddrTable">A pointer the a buffer to store the results in.</param>
        /// <param name="pdwSize">size allocated for the pIpAddrTable memory pointer.</param>
        /// <param name="bOrder">Implement sorted output Boolean flag.</param>
        /// <returns>error status.</returns>
        [DllImport("IPHlpApi.dll")]
        [return: MarshalAs(UnmanagedType.U4)]
        private static extern int GetIpAddrTable(IntPtr pIpAddrTable, [MarshalAs(UnmanagedType.U4)] ref int pdwSize, int bOrder);





    }
}
