/*
 * Calls the Win32 functions GetModuleFileName and GetSystemTimeAsFileTime, importing each from
 * coredll.dll on Windows CE and from kernel32.dll elsewhere. The choice between them is made at
 * run time from Environment.OSVersion.Platform, and only the matching import is invoked.
 * AssemblyUtil uses this class to find the executable path, and Timer3G uses it to timestamp
 * elapsed events.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Brinetra.ThreeG.Utilities
{
    static class NativeWrapper
    {
        /// <summary>
        /// Mirrors the Win32 FILETIME layout: the low 32 bits, then the high 32 bits, of a count of
        /// 100-nanosecond intervals since the FILETIME epoch.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 0)]
        internal struct FILE_TIME
        {
            internal uint ftTimeLow;
            internal uint ftTimeHigh;
        }

        /// <summary>
        /// Windows CE
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "GetModuleFileName", SetLastError = true)]
        static extern uint GetModuleFileNameCE([In] IntPtr hModule,
                        [Out] StringBuilder lpFilename, [In] [MarshalAs(UnmanagedType.U4)] int nSize);

        /// <summary>
        /// Windows XP
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetModuleFileName", SetLastError = true)]
        static extern uint GetModuleFileNameFull([In] IntPtr hModule,
                        [Out] StringBuilder lpFilename, [In] [MarshalAs(UnmanagedType.U4)] int nSize);

        [DllImport("kernel32.dll", EntryPoint = "GetSystemTimeAsFileTime", SetLastError = true)]
        static extern void GetSystemTimeAsFileTimeFull(ref FILE_TIME lpSystemTimeAsFileTime);

        [DllImport("coredll.dll", EntryPoint = "GetSystemTimeAsFileTime", SetLastError = true)]
        static extern void GetSystemTimeAsFileTimeCE(ref FILE_TIME lpSystemTimeAsFileTime);

        static bool IsWindowsCE
        {
            get
            {
                return Environment.OSVersion.Platform == PlatformID.WinCE;
            }
        }

        /// <summary>
        /// Passing IntPtr.Zero asks for the current process's executable path, and size is the
        /// buffer capacity in characters. The native return value is the count of characters
        /// written, or 0 on failure. It is passed back while fileName holds whatever the buffer
        /// received.
        /// </summary>
        internal static uint GetModuleFileName(out string fileName, int size)
        {
            uint retval = 0;
            var builder = new StringBuilder(size);
            fileName = string.Empty;

            if (IsWindowsCE)
            {
                retval = GetModuleFileNameCE(IntPtr.Zero, builder, builder.Capacity);
            }
            else
            {
                retval = GetModuleFileNameFull(IntPtr.Zero, builder, builder.Capacity);
            }
            fileName = builder.ToString();
            return retval;
        }

        internal static void GetSystemTimeAsFileTime(ref FILE_TIME lpSystemTimeAsFileTime)
        {
            lpSystemTimeAsFileTime = new FILE_TIME();
            
            if (IsWindowsCE)
            {
                GetSystemTimeAsFileTimeCE(ref lpSystemTimeAsFileTime);
                return;
            }
            GetSystemTimeAsFileTimeFull(ref lpSystemTimeAsFileTime);
        }
    }
}
