/*
 * Managed mirrors of IP Helper API structures that IpHlpApiHelper fills from unmanaged buffers
 * with Marshal.PtrToStructure. Fixed string and array lengths come from IpHlpApi_Constants, so
 * field order and SizeConst values decide each struct's size and where the next record starts;
 * GetArpTable and GetIPAddrTable step through a table by Marshal.SizeOf of one row after a 4-byte
 * count.
 */
using System;
using System.Runtime.InteropServices;

namespace Brinetra.Tools.NetworkInterfaceConfiguration.Win32Api
{
    internal class IpHlpApi_Structures
    {
        #region Private Structures

        /// <summary>
        /// One ARP entry; with the default sequential layout it is two ints, an 8-byte hardware
        /// address, then the IPv4 address and entry type as ints, 24 bytes in all.
        /// </summary>
        internal struct MIB_IPNETROW
        {
            public int dwIndex;
            public int dwPhysAddrLen;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IpHlpApi_Constants.MAXLEN_PHYSADDR)]
            public byte[] bPhysAddr;
            public int dwAddr;
            public int dwType;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct IP_INTERFACE_INFO
        {
            public int NumAdapters;
            public IP_ADAPTER_INDEX_MAP[] Adapter;

            /// <summary>
            /// Reads a 4-byte entry count from the buffer start, then copies each fixed-size entry
            /// through temporary unmanaged memory to marshal it; with 2 entries of 260 bytes, they
            /// start at offsets 4 and 264, so the buffer must hold at least 524 bytes or
            /// Marshal.Copy throws.
            /// </summary>
            public static unsafe IP_INTERFACE_INFO FromByteArray(byte[] buffer)
            {
                IP_INTERFACE_INFO ret = new IP_INTERFACE_INFO();
                var count = 0;
                Marshal.Copy(buffer, 0, new IntPtr((void*)&count), 4);
                ret.NumAdapters = count;
                ret.Adapter = new IP_ADAPTER_INDEX_MAP[count];
                IP_ADAPTER_INDEX_MAP map;
                IntPtr unmanagedData = default(IntPtr);
                int position = 4;
                for (int i = 0; i < count; i++)
                {
                    map = new IP_ADAPTER_INDEX_MAP();
                    unmanagedData = Marshal.AllocHGlobal(Marshal.SizeOf(map));
                    Marshal.StructureToPtr(map, unmanagedData, false);
                    Marshal.Copy(buffer, position, unmanagedData, Marshal.SizeOf(map));
                    map = (IP_ADAPTER_INDEX_MAP)Marshal.PtrToStructure(unmanagedData, typeof(IP_ADAPTER_INDEX_MAP));
                    Marshal.FreeHGlobal(unmanagedData);
                    ret.Adapter[i] = map;
                    position += Marshal.SizeOf(map);
                }
                return ret;
            }
        }

        /// <summary>
        /// CharSet.Auto marshals Name as Unicode on Windows, so its 128 characters take 256 bytes
        /// after the 4-byte Index.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct IP_ADAPTER_INDEX_MAP
        {
            public int Index;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IpHlpApi_Constants.MAX_ADAPTER_NAME)]
            public string Name;
        }

        /// <summary>
        /// One row of the IPv4 address table: address, mask and broadcast are raw 32-bit values,
        /// and the struct is 24 bytes, the step GetIPAddrTable uses between rows.
        /// </summary>
        internal struct MIB_IPADDRROW
        {
            public int dwAddr;
            public int dwIndex;
            public int dwMask;
            public int dwBCastAddr;
            public int dwReasmSize;
            public ushort unused1;
            public ushort wType;
        }

        /// <summary>
        /// One node of the adapter list; GetConfiguredInterfaceDetails follows Next until it is
        /// zero and parses AdapterName as a Guid, so field order must match the native layout for
        /// Next and every later field to land correctly.
        /// </summary>
        internal struct IP_ADAPTER_INFO
        {
            public IntPtr Next;
            public int ComboIndex;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IpHlpApi_Constants.MAX_ADAPTER_NAME_LENGTH + 4)] //260 since 256+4 "MAX_ADAPTER_NAME_LENGTH + 4"
            public string AdapterName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IpHlpApi_Constants.MAX_ADAPTER_DESCRIPTION_LENGTH + 4)]//132 since 128+4 "MAX_ADAPTER_DESCRIPTION_LENGTH + 4"
            public string AdapterDescription;
            public uint AddressLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = IpHlpApi_Constants.MAX_ADAPTER_ADDRESS_LENGTH)]//8 since MAX_ADAPTER_ADDRESS_LENGTH = 8
            public byte[] Address;
            public int Index;
            public uint Type;
            public uint DhcpEnabled;
            public IntPtr CurrentIpAddress;
            public IP_ADDR_STRING IpAddressList;
            public IP_ADDR_STRING GatewayList;
            public IP_ADDR_STRING DhcpServer;
            public Boolean HaveWins;
            public IP_ADDR_STRING PrimaryWinsServer;
            public IP_ADDR_STRING SecondaryWinsServer;
            public Int32 LeaseObtained;
            public Int32 LeaseExpires;
        }

        internal struct IP_ADDR_STRING
        {
            public IntPtr Next;
            public IP_ADDRESS_STRING IpAddress;
            public IP_ADDRESS_STRING IpMask;
            public Int32 Context;
        }

        internal struct IP_ADDRESS_STRING
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public String Address;
        }


        internal struct FIXED_INFO
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128 + 4)]
            public String HostName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128 + 4)]
            public String DomainName;
            public IntPtr CurrentDnsServer;
            public IP_ADDR_STRING DnsServerList;
            public uint NodeType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256 + 4)]
            public String ScopeId;
            public uint EnableRouting;
            public uint EnableProxy;
            public uint EnableDns;
        }

        #endregion
    }
}
