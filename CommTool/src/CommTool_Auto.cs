/*
 * Declares the native entry points of canlib32.dll and wraps each one in a static method of
 * KvaserAPI that forwards its arguments unchanged and returns the native int result. Any managed
 * exception raised by a call, such as the DLL or an entry point failing to load, is caught,
 * recorded and cleared through the Visual Basic ProjectData error state, and turned into the
 * return code -16, so callers only ever get integers back and never an exception. The wrappers
 * hold no state, and the int handle hnd that most of them take is passed through exactly as given.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.InteropServices;

namespace CommTool
{
    /// <summary>
    /// P/Invoke declarations, where each EntryPoint matches the method name and the C# signature
    /// fixes how the int, long and byte[] arguments are handed to native code.
    /// </summary>
    public class canlib32
    {
        // Methods
        [DllImport("canlib32.dll", EntryPoint = "canBusOff")]
        public static extern int canBusOff(int hnd);
        [DllImport("canlib32.dll", EntryPoint = "canBusOn")]
        public static extern int canBusOn(int hnd);
        [DllImport("canlib32.dll", EntryPoint = "canClose")]
        public static extern int canClose(int hnd);
        [DllImport("canlib32.dll", EntryPoint = "canInitializeLibrary")]
        public static extern void canInitializeLibrary();
        [DllImport("canlib32.dll", EntryPoint = "canOpenChannel")]
        public static extern int canOpenChannel(int channel, int flags);
        [DllImport("canlib32.dll", EntryPoint = "canRead")]
        public static extern int canRead(int hnd, ref long id, byte[] msg, ref int dlc, ref int flag, ref long time);
        [DllImport("canlib32.dll", EntryPoint = "canSetAcceptanceFilter")]
        public static extern int canSetAcceptanceFilter(int hnd, int code, int mask, int is_extended);
        [DllImport("canlib32.dll", EntryPoint = "canSetBusParams")]
        public static extern int canSetBusParams(int hnd, int freq);
        [DllImport("canlib32.dll", EntryPoint = "canWrite")]
        public static extern int canWrite(int hnd, int id, byte[] msg, int dlc, int flag);
    }

    namespace Kvaser
    {
        /// <summary>
        /// The constructor does nothing, and every member is static, so no instance is needed to
        /// make any call.
        /// </summary>
        public class KvaserAPI
        {
            // Methods
            public KvaserAPI()
            {

            }

            /// <summary>
            /// Returns 0 once the native call comes back, because canInitializeLibrary returns void
            /// and gives no result of its own, or -16 if the call throws.
            /// </summary>
            public static int Init()
            {
                try
                {
                    canlib32.canInitializeLibrary();
                }
                catch (Exception exception)
                {
                    // SetProjectError stores the exception in the Visual Basic Err state and
                    // ClearProjectError resets it straight away, so the exception is discarded
                    // instead of being left for later code that checks Err.
                    ProjectData.SetProjectError(exception);
                    ProjectData.ClearProjectError();
                    return -16;
                }
                return 0;
            }

            /// <summary>
            /// Whatever int the library returns is passed back unchanged, and only a thrown
            /// exception produces -16, which is the same pattern every wrapper below follows.
            /// </summary>
            public static int canOpenChannel(int channel, int flags)
            {
                try
                {
                    return canlib32.canOpenChannel(channel, flags);
                }
                catch (Exception exception)
                {
                    ProjectData.SetProjectError(exception);
                    ProjectData.ClearProjectError();
                    return -16;
                }
            }

            /// <summary>
            /// freq goes to the native call unchanged, with no range check here.
            /// </summary>
            public static int canSetBusParams(int hnd, int freq)
            {
                try
                {
                    return canlib32.canSetBusParams(hnd, freq);
                }
                catch (Exception exception)
                {
                    ProjectData.SetProjectError(exception);
                    ProjectData.ClearProjectError();
                    return -16;
                }
            }

            public static int canBusOn(int hnd)
            {
                try
                {
                    return canlib32.canBusOn(hnd);
                }
                catch (Exception exception)
                {
                    ProjectData.SetProjectError(exception);
                    ProjectData.ClearProjectError();
                    return -16;
                }
            }

            public static int canBusOff(int hnd)
            {
                try
                {
                    return canlib32.canBusOff(hnd);
                }
                catch (Exception exception)
                {
                    ProjectData.SetProjectError(exception);
                    ProjectData.ClearProjectError();
                    return -16;
                }
            }

            /// <summary>
            /// code, mask and is_extended are forwarded as plain ints, and is_extended stays an int
            /// rather than a bool to match the native declaration.
            /// </summary>
            public static int canSetAcceptanceFilter(int hnd, int code, int mask, int is_extended)
            {
                try
                {
                    return canlib32.canSetAcceptanceFilter(hnd, code, mask, is_extended);
                }
                catch (Exception exception)
                {
                    ProjectData.SetProjectError(exception);
                    ProjectData.ClearProjectError();
                    return -16;
                }
            }

            public static int canWrite(int hnd, int id, byte[] msg, int dlc, int flag)
            {
                try
                {
                    return canlib32.canWrite(hnd, id, msg, dlc, flag);
                }
                catch (Exception exception)
                {
                    ProjectData.SetProjectError(exception);
                    ProjectData.ClearProjectError();
                    return -16;
                }
            }

            /// <summary>
            /// C# requires every ref argument to be definitely assigned, so callers must initialise
            /// id, dlc, flag and time and supply msg before calling.
            /// </summary>
            public static int canRead(int hnd, ref long id, byte[] msg, ref int dlc, ref int flag, ref long time)
            {
                try
                {
                    return canlib32.canRead(hnd, ref id, msg, ref dlc, ref flag, ref time);
                }
                catch (Exception exception)
                {
                    ProjectData.SetProjectError(exception);
                    ProjectData.ClearProjectError();
                    return -16;
                }
            }

            /// <summary>
            /// Forwards the handle to the native close and returns its result, or -16 if the call
            /// throws.
            /// </summary>
            public static int canClose(int hnd)
            {
                try
                {
                    return canlib32.canClose(hnd);
                }
                catch (Exception exception)
                {
                    ProjectData.SetProjectError(exception);
                    ProjectData.ClearProjectError();
                    return -16;
                }
            }
        }
    }
}
