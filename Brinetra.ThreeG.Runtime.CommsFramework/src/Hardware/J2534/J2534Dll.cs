/*
 * Wraps one native pass-thru library loaded at run time. LoadPassThruLibrary loads the file,
 * resolves each exported PassThru function into a delegate field, and only then stores the module
 * handle, so IsLoaded is true only after every entry point was found. Each public PassThru method
 * forwards to its delegate when a library is loaded, and otherwise returns
 * ERR_DEVICE_NOT_CONNECTED without calling native code. Strings, optional structures and text
 * buffers are copied to unmanaged memory or fixed byte arrays, which are freed in finally blocks.
 * All state is static and shared, so loading another library changes the functions for every
 * caller.
 */
using System;
using System.Runtime.InteropServices;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534
{
    /// <summary>
    /// The vendor's J2534 04.04 library, loaded from the FunctionLibrary its registry entry names;
    /// one library at a time.
    /// </summary>
    public static class J2534Dll
    {
        /// <summary>
        /// Length of the inline Data array in PASSTHRU_MSG; PassThruReadMsgs gives each message a
        /// Data buffer of this size before reading.
        /// </summary>
        public const int MaxDataSize = 4128;

        /// <summary>
        /// Sequential layout so the fields map, in declared order, onto the native message; Data is
        /// marshalled as an inline array of MaxDataSize bytes, not as a pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PASSTHRU_MSG
        {
            public uint ProtocolID;
            public uint RxStatus;
            public uint TxFlags;
            public uint Timestamp;
            public uint DataSize;
            public uint ExtraDataIndex;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxDataSize)]
            public byte[] Data;
        }

        /// <summary>
        /// Only this count and pointer are copied by the Ioctl overload below; the bytes BytePtr
        /// points at stay in the caller's unmanaged memory, which must stay valid for the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SBYTE_ARRAY
        {
            public uint NumOfBytes;
            public IntPtr BytePtr;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SCONFIG
        {
            public uint Parameter;
            public uint Value;
        }

        /// <summary>
        /// ConfigPtr points at NumOfParams consecutive SCONFIG entries in unmanaged memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SCONFIG_LIST
        {
            public uint NumOfParams;
            public IntPtr ConfigPtr;
        }

        /// <summary>
        /// The name is a raw pointer so that PassThruOpen can pass IntPtr.Zero when it is given a
        /// null name.
        /// </summary>
        private delegate J2534Error OpenFn(IntPtr name, ref uint deviceId);
        private delegate J2534Error CloseFn(uint deviceId);
        private delegate J2534Error ConnectFn(uint deviceId, uint protocolId, uint flags, uint baudRate, ref int channelId);
        private delegate J2534Error DisconnectFn(int channelId);
        /// <summary>
        /// One shape serves both read and write; [In, Out] copies the array back after the call so
        /// messages the library fills reach the caller, and numMsgs carries a count in and a count
        /// out.
        /// </summary>
        private delegate J2534Error MsgsFn(int channelId, [In, Out] PASSTHRU_MSG[] msgs, ref int numMsgs, int timeout);
        private delegate J2534Error StartPeriodicFn(int channelId, ref PASSTHRU_MSG msg, ref int msgId, int interval);
        private delegate J2534Error StopPeriodicFn(int channelId, int msgId);
        /// <summary>
        /// The flow-control message is a raw pointer so it can be null when no flow-control message
        /// is given.
        /// </summary>
        private delegate J2534Error StartFilterFn(int channelId, int filterType, ref PASSTHRU_MSG mask, ref PASSTHRU_MSG pattern, IntPtr flowControl, ref int filterId);
        private delegate J2534Error StopFilterFn(int channelId, int filterId);
        private delegate J2534Error SetVoltageFn(uint deviceId, uint pinNumber, uint voltage);
        private delegate J2534Error ReadVersionFn(uint deviceId, [Out] byte[] firmware, [Out] byte[] dll, [Out] byte[] api);
        private delegate J2534Error LastErrorFn([Out] byte[] description);
        private delegate J2534Error IoctlFn(int handleId, int ioctlId, IntPtr input, IntPtr output);

        /// <summary>
        /// Zero means no library; it is set only after every function was resolved, and every
        /// public call checks it before touching a delegate.
        /// </summary>
        private static IntPtr _library = IntPtr.Zero;
        private static OpenFn _open;
        private static CloseFn _close;
        private static ConnectFn _connect;
        private static DisconnectFn _disconnect;
        private static MsgsFn _readMsgs;
        private static MsgsFn _writeMsgs;
        private static StartPeriodicFn _startPeriodic;
        private static StopPeriodicFn _stopPeriodic;
        private static StartFilterFn _startFilter;
        private static StopFilterFn _stopFilter;
        private static SetVoltageFn _setVoltage;
        private static ReadVersionFn _readVersion;
        private static LastErrorFn _lastError;
        private static IoctlFn _ioctl;

        /// <summary>
        /// With CharSet.Ansi and no ExactSpelling, the marshaller calls the ANSI form of
        /// LoadLibrary for the path string.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string fileName);

        /// <summary>
        /// ExactSpelling because GetProcAddress has only an ANSI export and no A or W variant.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, ExactSpelling = true)]
        private static extern IntPtr GetProcAddress(IntPtr module, string procName);

        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr module);

        public static bool IsLoaded
        {
            get { return _library != IntPtr.Zero; }
        }

        /// <summary>
        /// The path exactly as passed to LoadPassThruLibrary, kept for the same-file check; null
        /// when nothing is loaded.
        /// </summary>
        public static string LoadedLibrary { get; private set; }

        public static bool LoadPassThruLibrary(J2534DeviceInformation info)
        {
            // A null info returns false and leaves any loaded library in place.
            return info != null && LoadPassThruLibrary(info.FunctionLib);
        }

        /// <summary>
        /// Loads the library and finds its functions; a library already loaded from the same
        /// file is kept, another one is unloaded first.
        /// </summary>
        public static bool LoadPassThruLibrary(string functionLibrary)
        {
            if (string.IsNullOrEmpty(functionLibrary))
            {
                return false;
            }

            // The comparison is on the path text, ignoring case: "C:\X.dll" and "c:\x.dll" reuse
            // the loaded library, but a relative and an absolute path to the same file count as
            // different and reload.
            if (IsLoaded && string.Equals(LoadedLibrary, functionLibrary, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // The old library is unloaded before the new one is tried, so a failed load leaves no
            // library loaded at all.
            UnloadPassThruDll();
            IntPtr library = LoadLibrary(functionLibrary);
            if (library == IntPtr.Zero)
            {
                return false;
            }

            // A single missing export aborts the whole load; no partial function set is ever made
            // usable.
            try
            {
                _open = Get<OpenFn>(library, "PassThruOpen");
                _close = Get<CloseFn>(library, "PassThruClose");
                _connect = Get<ConnectFn>(library, "PassThruConnect");
                _disconnect = Get<DisconnectFn>(library, "PassThruDisconnect");
                _readMsgs = Get<MsgsFn>(library, "PassThruReadMsgs");
                _writeMsgs = Get<MsgsFn>(library, "PassThruWriteMsgs");
                _startPeriodic = Get<StartPeriodicFn>(library, "PassThruStartPeriodicMsg");
                _stopPeriodic = Get<StopPeriodicFn>(library, "PassThruStopPeriodicMsg");
                _startFilter = Get<StartFilterFn>(library, "PassThruStartMsgFilter");
                _stopFilter = Get<StopFilterFn>(library, "PassThruStopMsgFilter");
                _setVoltage = Get<SetVoltageFn>(library, "PassThruSetProgrammingVoltage");
                _readVersion = Get<ReadVersionFn>(library, "PassThruReadVersion");
                _lastError = Get<LastErrorFn>(library, "PassThruGetLastError");
                _ioctl = Get<IoctlFn>(library, "PassThruIoctl");
            }
            catch (EntryPointNotFoundException)
            {
                // Some delegate fields may already point into this module, but _library is still
                // zero, so IsLoaded keeps them from being called.
                FreeLibrary(library);
                return false;
            }

            // Stored last, so IsLoaded turns true only once every function above was resolved.
            _library = library;
            LoadedLibrary = functionLibrary;
            return true;
        }

        public static void UnloadPassThruDll()
        {
            if (IsLoaded)
            {
                FreeLibrary(_library);
                _library = IntPtr.Zero;
                LoadedLibrary = null;
            }
        }

        /// <summary>
        /// Throws EntryPointNotFoundException carrying the export name; the cast goes through
        /// object because C# has no direct conversion from Delegate to a type parameter constrained
        /// only to class.
        /// </summary>
        private static T Get<T>(IntPtr library, string name) where T : class
        {
            IntPtr function = GetProcAddress(library, name);
            if (function == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException(name);
            }

            return (T)(object)Marshal.GetDelegateForFunctionPointer(function, typeof(T));
        }

        private static J2534Error NotLoaded()
        {
            // Shared result of every call made while no library is loaded.
            return J2534Error.ERR_DEVICE_NOT_CONNECTED;
        }

        public static J2534Error PassThruOpen(string name, ref uint deviceId)
        {
            if (!IsLoaded)
            {
                return NotLoaded();
            }

            // The ANSI copy is freed right after the call, so the library may not keep the
            // pointer.
            IntPtr namePtr = name == null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(name);
            try
            {
                return _open(namePtr, ref deviceId);
            }
            finally
            {
                if (namePtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(namePtr);
                }
            }
        }

        public static J2534Error PassThruClose(uint deviceId)
        {
            return IsLoaded ? _close(deviceId) : NotLoaded();
        }

        public static J2534Error PassThruConnect(uint deviceId, uint protocolId, uint flags, uint baudRate, ref int channelId)
        {
            return IsLoaded ? _connect(deviceId, protocolId, flags, baudRate, ref channelId) : NotLoaded();
        }

        public static J2534Error PassThruDisconnect(int channelId)
        {
            return IsLoaded ? _disconnect(channelId) : NotLoaded();
        }

        public static J2534Error PassThruReadMsgs(int channelId, PASSTHRU_MSG[] msgs, ref int numMsgs, int timeout)
        {
            // Filling null Data buffers runs even when no library is loaded; because PASSTHRU_MSG
            // is a struct, indexing the array changes the stored element, not a copy.
            for (int i = 0; i < msgs.Length; i++)
            {
                if (msgs[i].Data == null)
                {
                    msgs[i].Data = new byte[MaxDataSize];
                }
            }

            // numMsgs goes in as the number of messages wanted and comes back as the number the
            // library read.
            return IsLoaded ? _readMsgs(channelId, msgs, ref numMsgs, timeout) : NotLoaded();
        }

        public static J2534Error PassThruWriteMsgs(int channelId, PASSTHRU_MSG[] msgs, ref int numMsgs, int timeout)
        {
            return IsLoaded ? _writeMsgs(channelId, msgs, ref numMsgs, timeout) : NotLoaded();
        }

        public static J2534Error PassThruStartPeriodicMsg(int channelId, ref PASSTHRU_MSG msg, ref int msgId, int interval)
        {
            return IsLoaded ? _startPeriodic(channelId, ref msg, ref msgId, interval) : NotLoaded();
        }

        public static J2534Error PassThruStopPeriodicMsg(int channelId, int msgId)
        {
            return IsLoaded ? _stopPeriodic(channelId, msgId) : NotLoaded();
        }

        /// <summary>
        /// Starts a filter; the flow-control message is only given for flow-control filters.
        /// </summary>
        public static J2534Error PassThruStartMsgFilter(int channelId, int filterType, ref PASSTHRU_MSG mask, ref PASSTHRU_MSG pattern, PASSTHRU_MSG? flowControl, ref int filterId)
        {
            if (!IsLoaded)
            {
                return NotLoaded();
            }

            IntPtr fc = IntPtr.Zero;
            try
            {
                // Memory is allocated only for a given flow-control message; otherwise a null
                // pointer reaches the library.
                if (flowControl.HasValue)
                {
                    fc = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PASSTHRU_MSG)));
                    // false because the block was just allocated and holds no earlier structure to
                    // release.
                    Marshal.StructureToPtr(flowControl.Value, fc, false);
                }

                return _startFilter(channelId, filterType, ref mask, ref pattern, fc, ref filterId);
            }
            finally
            {
                if (fc != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(fc);
                }
            }
        }

        public static J2534Error PassThruStopMsgFilter(int channelId, int filterId)
        {
            return IsLoaded ? _stopFilter(channelId, filterId) : NotLoaded();
        }

        public static J2534Error PassThruSetProgrammingVoltage(uint deviceId, uint pinNumber, uint voltage)
        {
            return IsLoaded ? _setVoltage(deviceId, pinNumber, voltage) : NotLoaded();
        }

        public static J2534Error PassThruReadVersion(uint deviceId, out string firmwareVersion, out string dllVersion, out string apiVersion)
        {
            // Zeroed fixed-size buffers; the strings are set even on failure, so with no library
            // all three come back as "" along with ERR_DEVICE_NOT_CONNECTED.
            byte[] firmware = new byte[80], dll = new byte[80], api = new byte[80];
            J2534Error result = IsLoaded ? _readVersion(deviceId, firmware, dll, api) : NotLoaded();
            firmwareVersion = ToText(firmware);
            dllVersion = ToText(dll);
            apiVersion = ToText(api);
            return result;
        }

        public static J2534Error PassThruGetLastError(out string description)
        {
            // Same fixed-size buffer as PassThruReadVersion; the text is empty when no library is
            // loaded.
            byte[] text = new byte[80];
            J2534Error result = IsLoaded ? _lastError(text) : NotLoaded();
            description = ToText(text);
            return result;
        }

        public static J2534Error PassThruIoctl(int handleId, int ioctlId, IntPtr input, IntPtr output)
        {
            return IsLoaded ? _ioctl(handleId, ioctlId, input, output) : NotLoaded();
        }

        /// <summary>
        /// Does not check IsLoaded itself; the IntPtr overload it calls does, and then output comes
        /// back unchanged.
        /// </summary>
        public static J2534Error PassThruIoctl(int handleId, int ioctlId, ref SBYTE_ARRAY input, ref SBYTE_ARRAY output)
        {
            // Both structures are copied to unmanaged blocks so the library gets pointers; changes
            // it makes to the input copy are discarded.
            IntPtr inPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SBYTE_ARRAY)));
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SBYTE_ARRAY)));
            try
            {
                Marshal.StructureToPtr(input, inPtr, false);
                Marshal.StructureToPtr(output, outPtr, false);
                J2534Error result = PassThruIoctl(handleId, ioctlId, inPtr, outPtr);
                // output is read back whatever the result code, so a failed call can still change
                // it.
                output = (SBYTE_ARRAY)Marshal.PtrToStructure(outPtr, typeof(SBYTE_ARRAY));
                return result;
            }
            finally
            {
                Marshal.FreeHGlobal(inPtr);
                Marshal.FreeHGlobal(outPtr);
            }
        }

        private static string ToText(byte[] bytes)
        {
            // The text ends at the first zero byte, or spans the whole buffer if there is none:
            // bytes 'A','B',0,'C' give "AB". ASCII decoding turns bytes above 127 into '?'.
            int end = Array.IndexOf(bytes, (byte)0);
            return System.Text.Encoding.ASCII.GetString(bytes, 0, end < 0 ? bytes.Length : end);
        }
    }
}
