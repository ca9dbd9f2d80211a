/*
 * Reads IPv4 adapter and address data from the Windows IP Helper API through P/Invoke and
 * unmanaged buffers. Most helpers follow one pattern: ask the native call for a buffer size,
 * allocate it, call again to fill it, then copy fixed-layout structures out with
 * Marshal.PtrToStructure. The public GetInterfaceDetails walks the adapter list from
 * GetAdaptersInfo and builds one InterfaceDetails per adapter, keyed by the GUID parsed from the
 * adapter name. As a side effect it replaces the shared static InterfaceIndexes map, so that map
 * is only populated after GetInterfaceDetails has been called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Runtime.InteropServices;

namespace Brinetra.Tools.NetworkInterfaceConfiguration.Win32Api
{
    public partial class IpHlpApiHelper
    {
        /// <summary>
        /// Shared by every caller of this class; it stays null until GetInterfaceDetails runs, and
        /// each run swaps in a new dictionary rather than merging into the old one.
        /// </summary>
        private static Dictionary<Guid, int> _interfaceIndexes;

        /// <summary>
        /// Maps each adapter GUID to the adapter Index reported by GetAdaptersInfo; the private
        /// setter means only this class can replace the map.
        /// </summary>
        public static Dictionary<Guid, int> InterfaceIndexes
        {
            get { return _interfaceIndexes; }
            private set { _interfaceIndexes = value; }
        }


        private static string IPToString(Int32 ipaddr)
        {
            return String.Format("{0}.{1}.{2}.{3}", (ipaddr >> 24) & 0xFF, (ipaddr >> 16) & 0xFF,
                                 (ipaddr >> 8) & 0xFF, ipaddr & 0xFF);
        }

        /// <summary>
        /// Starts with room for one FIXED_INFO; on a result of 111 the buffer is freed and the loop
        /// retries with the size the call wrote back into ulOutBufLen, while any other result
        /// leaves the loop with the buffer still allocated.
        /// </summary>
        private static void GetNetworkParams()
        {
            var pFixedInfo = IntPtr.Zero;
            var ulOutBufLen = (uint) Marshal.SizeOf(typeof (IpHlpApi_Structures.FIXED_INFO));
            int nRetVal;

            do
            {
                pFixedInfo = Marshal.AllocHGlobal(Convert.ToInt32(ulOutBufLen));
                nRetVal = ipHlpApi_dll.GetNetworkParams(pFixedInfo, ref ulOutBufLen);
                // Breaking here, before FreeHGlobal, keeps the filled buffer alive for the read
                // below.
                if (nRetVal != 111)
                {
                    break;
                }
                Marshal.FreeHGlobal(pFixedInfo);
            } while (nRetVal == 111);

            if (nRetVal != 0)
            {
                // The native result code becomes the inner Win32Exception, so its system message
                // travels with the outer exception.
                throw new ApplicationException("An error occurred while fetching adapter information.",
                                               new Win32Exception(Convert.ToInt32(nRetVal)));
            }
            else
            {
                var pFixedInfoObj = (IpHlpApi_Structures.FIXED_INFO) Marshal.PtrToStructure(
                    pFixedInfo, typeof (IpHlpApi_Structures.FIXED_INFO));
            }
        }

        /// <summary>
        /// The first call passes a null buffer only to learn the required size in outBufLen, and
        /// its return value is ignored; the second call fills a managed byte array that
        /// FromByteArray parses.
        /// </summary>
        private static IpHlpApi_Structures.IP_INTERFACE_INFO GetInterfaceInfo()
        {
            int outBufLen = 0;

            ipHlpApi_dll.GetInterfaceInfo(null, ref outBufLen);
            var buffer = new byte[outBufLen];
            if (ipHlpApi_dll.GetInterfaceInfo(buffer, ref outBufLen) !=  0)
            {
                throw new Exception("GetInterfaceInfo returned an error.");
            }
            return IpHlpApi_Structures.IP_INTERFACE_INFO.FromByteArray(buffer);
        }

        /// <summary>
        /// Reports success only when the native call returns zero; any other code gives false.
        /// </summary>
        private static bool IpReleaseAddress(IpHlpApi_Structures.IP_ADAPTER_INDEX_MAP adapter)
        {
            if (ipHlpApi_dll.IpReleaseAddress(ref adapter) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Return values are not checked inside the loop, so a failed release on one adapter does
        /// not stop releases on the remaining adapters.
        /// </summary>
        private static void IpReleaseAllAddresses()
        {
            IpHlpApi_Structures.IP_INTERFACE_INFO ii = GetInterfaceInfo();

            for (int i = 0; i < ii.NumAdapters; i++)
            {
                // Passing the array element by ref hands the native call the stored entry itself
                // rather than a local copy.
                ipHlpApi_dll.IpReleaseAddress(ref ii.Adapter[i]);
            }
        }

        /// <summary>
        /// Allocates room for one IP_ADAPTER_INFO; if the call answers 111 the block is resized to
        /// the size written back and the call is retried exactly once.
        /// </summary>
        private static void GetAdapters()
        {
            long structSize = Marshal.SizeOf(typeof (IpHlpApi_Structures.IP_ADAPTER_INFO));
            IntPtr pArray = Marshal.AllocHGlobal(new IntPtr(structSize));

            int ret = ipHlpApi_dll.GetAdaptersInfo(pArray, ref structSize);

            if (ret == 111)
            {
                pArray = Marshal.ReAllocHGlobal(pArray, new IntPtr(structSize));
                ret = ipHlpApi_dll.GetAdaptersInfo(pArray, ref structSize);
            }
            if (ret == 0)
            {
                var pEntry = pArray;
                do
                {
                    // Each record carries a Next pointer to the following record, and the loop
                    // walks the chain until Next is zero; the single FreeHGlobal after the loop
                    // releases the whole block.
                    var entry = (IpHlpApi_Structures.IP_ADAPTER_INFO)
                                Marshal.PtrToStructure(pEntry, typeof (IpHlpApi_Structures.IP_ADAPTER_INFO));
                    string addressType = string.Empty;
                    // Type codes not listed below fall through to "Other/Unknown".
                    switch (entry.Type)
                    {
                        case IpHlpApi_Constants.MIB_IF_TYPE_ETHERNET:
                            addressType = "Ethernet";
                            break;
                        case IpHlpApi_Constants.MIB_IF_TYPE_TOKENRING:
                            addressType = "Token Ring";
                            break;
                        case IpHlpApi_Constants.MIB_IF_TYPE_FDDI:
                            addressType = "FDDI";
                            break;
                        case IpHlpApi_Constants.MIB_IF_TYPE_PPP:
                            addressType = "PPP";
                            break;
                        case IpHlpApi_Constants.MIB_IF_TYPE_LOOPBACK:
                            addressType = "Loopback";
                            break;
                        case IpHlpApi_Constants.MIB_IF_TYPE_SLIP:
                            addressType = "Slip";
                            break;
                        default:
                            addressType = "Other/Unknown";
                            break;
                    }
                    if (entry.DhcpEnabled == 1)
                    {
                        // calculate the DHCP obtained and expires time
                        var obtainedDateTime = new DateTime(1970, 01, 01);
                        // Lease times are counted in seconds from 1970-01-01, so a LeaseObtained
                        // of 86400 gives 1970-01-02 00:00.
                        obtainedDateTime = obtainedDateTime.AddSeconds(entry.LeaseObtained);
                        obtainedDateTime.ToLocalTime();

                        var expiresDateTime = new DateTime(1970, 01, 01);
                        expiresDateTime = expiresDateTime.AddSeconds(entry.LeaseExpires);
                        expiresDateTime.ToLocalTime();
                    }
                    addressType = string.Empty;
                    // Appends each byte except the last as two uppercase hex digits followed by a
                    // dash.
                    for (int i = 0; i < entry.AddressLength - 1; i++)
                    {
                        addressType += string.Format("{0:X2}-", entry.Address[i]);
                    }
                    // The same zero check appears in the while condition; breaking here simply
                    // stops before Next is copied into pEntry.
                    if (entry.Next == IntPtr.Zero)
                    {
                        break;
                    }
                    pEntry = entry.Next;
                } while (pEntry != IntPtr.Zero);
                Marshal.FreeHGlobal(pArray);
            }
            else
            {
                // Freeing before the throw releases the unmanaged block on the failure path.
                Marshal.FreeHGlobal(pArray);
                throw new InvalidOperationException("GetAdaptersInfo failed: " + ret);
            }
        }

        /// <summary>
        /// The first call with a zero size only reports the byte count needed; the filled table
        /// starts with a 4-byte row count followed by contiguous MIB_IPADDRROW rows, so with a
        /// 24-byte row, row 2 begins at 4 + 2*24 = 52.
        /// </summary>
        private static void GetIpAddrTable()
        {
            IntPtr buffer = IntPtr.Zero;
            int byteCount = 0;
            ipHlpApi_dll.GetIpAddrTable(IntPtr.Zero, ref byteCount, false);
            buffer = Marshal.AllocHGlobal(byteCount);
            int retVal = ipHlpApi_dll.GetIpAddrTable(buffer, ref byteCount, false);
            if (retVal != 0)
            {
                throw new Win32Exception(retVal);
            }
            // Get the structure information.
            var structSize = Marshal.SizeOf(typeof (IpHlpApi_Structures.MIB_IPADDRROW));
            var numEntries = Marshal.ReadInt32(buffer);
            var buffPointer = buffer.ToInt64() + 4;
            for (int i = 0; i < numEntries; i++)
            {
                var pRow =
                    (IpHlpApi_Structures.MIB_IPADDRROW) Marshal.PtrToStructure(new IntPtr(buffPointer + (i*structSize)),
                                                                               typeof (IpHlpApi_Structures.MIB_IPADDRROW));
                var IpAddress = IPToString(IPAddress.NetworkToHostOrder(pRow.dwAddr));
                var subnetMask = IPToString(IPAddress.NetworkToHostOrder(pRow.dwMask));
                var index = pRow.dwIndex.ToString();
            }
            if (buffer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// Same count-then-rows layout as the address table, but with MIB_IPNETROW rows; a nonzero
        /// fill result becomes a Win32Exception carrying that code.
        /// </summary>
        private static void GetIpNetTable()
        {
            IntPtr buffer = IntPtr.Zero;
            int byteCount = 0;
            ipHlpApi_dll.GetIpNetTable(buffer, ref byteCount, false);
            buffer = Marshal.AllocHGlobal(byteCount);
            int retVal = ipHlpApi_dll.GetIpNetTable(buffer, ref byteCount, false);
            if (retVal == 0)
            {
                // Get the structure information.
                int structSize = Marshal.SizeOf(typeof (IpHlpApi_Structures.MIB_IPNETROW));
                var entries = Marshal.ReadInt32(buffer);
                long buffPointer = buffer.ToInt64() + 4;
                for (int i = 0; i < entries; i++)
                {
                    var pRow =
                        (IpHlpApi_Structures.MIB_IPNETROW)
                        Marshal.PtrToStructure(new IntPtr(buffPointer + (i*structSize)),
                                               typeof (IpHlpApi_Structures.MIB_IPNETROW));
                    var IpAddress = IPToString(IPAddress.NetworkToHostOrder(pRow.dwAddr));
                    var index = pRow.dwIndex.ToString();
                }
                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }
            else
            {
                throw new Win32Exception(retVal);
            }
        }

        /// <summary>
        /// InterfaceIndexes is reset before any native call, so after a failed call the map is
        /// empty rather than left over from an earlier run.
        /// </summary>
        public static Dictionary<Guid, InterfaceDetails> GetInterfaceDetails()
        {
            InterfaceIndexes = new Dictionary<Guid, int>();
            var networkInterfaceInfoList = new Dictionary<Guid, InterfaceDetails>();
            long structSize = Marshal.SizeOf(typeof (IpHlpApi_Structures.IP_ADAPTER_INFO));
            IntPtr pArray = Marshal.AllocHGlobal(new IntPtr(structSize));

            int ret = ipHlpApi_dll.GetAdaptersInfo(pArray, ref structSize);

            if (ret == 111)
            {
                pArray = Marshal.ReAllocHGlobal(pArray, new IntPtr(structSize));
                ret = ipHlpApi_dll.GetAdaptersInfo(pArray, ref structSize);
            }
            if (ret == 0)
            {
                var pEntry = pArray;
                do
                {
                    var entry = (IpHlpApi_Structures.IP_ADAPTER_INFO)
                                Marshal.PtrToStructure(pEntry, typeof (IpHlpApi_Structures.IP_ADAPTER_INFO));

                    // AdapterName must be a GUID string; any other text makes the Guid constructor
                    // throw a FormatException.
                    var interfaceId = new Guid(entry.AdapterName);

                    var dhcpEnabled = entry.DhcpEnabled == 1;
                    // Find the correct logical name in the registry
                    string name = RegistryHelper.GetInterfaceName(interfaceId);

                    IPAddress ipAddress = null;
                    IPAddress subnetMask = null;
                    IPAddress gateway = null;
                    // Only the first address, mask and gateway entries of each adapter are read,
                    // and TryParse leaves the value null when a string does not parse.
                    IPAddress.TryParse(entry.IpAddressList.IpAddress.Address, out ipAddress);
                    IPAddress.TryParse(entry.IpAddressList.IpMask.Address, out subnetMask);
                    IPAddress.TryParse(entry.GatewayList.IpAddress.Address, out gateway);
                    var item = new InterfaceDetails
                                   {
                                       Name = name,
                                       Dhcp = dhcpEnabled,
                                       IPAddress = ipAddress,
                                       Subnet = subnetMask,
                                       Gateway = gateway
                                   };
                   
                    // Dictionary.Add throws on a duplicate key, so two adapters reporting the same
                    // GUID would abort the call.
                    networkInterfaceInfoList.Add(interfaceId, item);
                    InterfaceIndexes.Add(interfaceId, entry.Index);
                    if (entry.Next == IntPtr.Zero)
                    {
                        break;
                    }
                    pEntry = entry.Next;
                } while (pEntry != IntPtr.Zero);
                Marshal.FreeHGlobal(pArray);
            }
            else
            {
                Marshal.FreeHGlobal(pArray);
                throw new InvalidOperationException("GetAdaptersInfo failed: " + ret);
            }
            // Keys in the returned dictionary match the keys written to InterfaceIndexes during
            // the same walk.
            return networkInterfaceInfoList;
        }
    }
}
