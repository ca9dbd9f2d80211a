/*
 * Wraps a native comms library loaded at run time from the configured path. Initialise binds each
 * export to a typed delegate through LoadLibrary and GetProcAddress, then starts the library with
 * the configuration parameters and a callback. The library reports connection changes, received
 * data, sent counts and errors through that callback, which raises the matching .NET events. The
 * public wrappers call the bound delegates directly. A disconnect reset is wired in the
 * constructor, and Dispose uninitialises the library.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using Elbenor.Dataservers.DataserverFramework.Configuration;

namespace Elbenor.Dataservers.DataserverFramework
{
    public class CommsInterface : IDisposable
    {
        #region Comms Library Enumerations

        /// <summary>
        /// Compared against the integer the library passes to the callback, so these values have to
        /// agree with the library's numbering.
        /// </summary>
        private enum eGENERICPORT_MESSAGE
        {
            GP_NOP_MESSAGE = 0,
            GP_BREAK_MESSAGE = 1,
            GP_CONNECTION_MESSAGE = 2,
            GP_CTS_MESSAGE = 3,
            GP_DSR_MESSAGE = 4,
            GP_ERROR_MESSAGE = 5,
            GP_LOG_MESSAGE = 6,
            GP_RXDATA_MESSAGE = 7,
            GP_TXDATA_MESSAGE = 8,
            GP_TXEMPTY_MESSAGE = 9,
        }

        #endregion

        #region DLL Import Functions

        /// <summary>
        /// Returns IntPtr.Zero when the library cannot be loaded.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern IntPtr LoadLibrary(string dllname);

        /// <summary>
        /// Returns IntPtr.Zero for a missing export. Marshal.GetDelegateForFunctionPointer then
        /// throws, and the catch in Initialise reports failure.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern IntPtr GetProcAddress(IntPtr hModule, string procname);

        #endregion

        #region DLL Function Declarations

        /// <summary>
        /// The string array is marshalled as an array of ANSI char pointers, and the bool as a
        /// single byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        private delegate Boolean Initialise_DLL([MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr)] String[] configParameters, COMMSPROC callback);

        /// <summary>
        /// The callback's calling convention is declared explicitly as stdcall, and its message
        /// type is passed as a 4-byte integer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int COMMSPROC([MarshalAs(UnmanagedType.I4)] eGENERICPORT_MESSAGE type, int info);

        private delegate void Close_DLL();

        private delegate IntPtr Name_DLL();

        [return: MarshalAs(UnmanagedType.I1)]
        private delegate Boolean Open_DLL();

        private delegate int Quality_DLL();

        /// <summary>
        /// [Out] copies the filled buffer back after the call. The return value is the number of
        /// bytes written.
        /// </summary>
        private delegate int Receive_DLL([Out] Byte[] buffer, int length);

        [return: MarshalAs(UnmanagedType.I1)]
        private delegate Boolean Reset_DLL();

        private delegate int Send_DLL([In] Byte[] buffer, int length);

        [return: MarshalAs(UnmanagedType.I1)]
        private delegate Boolean SetCTS_DLL([MarshalAs(UnmanagedType.I1)] Boolean state);

        [return: MarshalAs(UnmanagedType.I1)]
        private delegate Boolean SetDSR_DLL([MarshalAs(UnmanagedType.I1)] Boolean state);

        [return: MarshalAs(UnmanagedType.I1)]
        private delegate Boolean SetDTR_DLL([MarshalAs(UnmanagedType.I1)] Boolean state);

        [return: MarshalAs(UnmanagedType.I1)]
        private delegate Boolean SetRTS_DLL([MarshalAs(UnmanagedType.I1)] Boolean state);

        private delegate Int32 Version_DLL();

        [return: MarshalAs(UnmanagedType.I1)]
        private delegate Boolean UnInitialise_DLL();

        private delegate int BaudRate_DLL(int baud);

        #endregion

        #region Events

        public event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;
        public event EventHandler<ReceiveEventArgs> DataReceived;
        public event EventHandler<SentEventArgs> DataSent;
        public event EventHandler<ErrorEventArgs> Error;

        #endregion

        #region Private Members

        private BaudRate_DLL _baudRate;
        private Close_DLL _close;
        private Initialise_DLL _intialise;
        private Name_DLL _name;
        private Open_DLL _open;
        private Quality_DLL _quality;
        private Receive_DLL _receive;
        private Reset_DLL _reset;
        private Send_DLL _send;
        private SetCTS_DLL _setCTS;
        private SetDSR_DLL _setDSR;
        private SetDTR_DLL _setDTR;
        private SetRTS_DLL _setRTS;
        private UnInitialise_DLL _unInitialise;
        private Version_DLL _version;

        #endregion

        #region Constructors

        /// <summary>
        /// Subscribes its own handler first, so on a disconnect the library is reset before any
        /// later subscriber, such as CommsGateway, runs. The callback is held in a field to keep it
        /// reachable for as long as this object lives, because the native library keeps only the
        /// function pointer.
        /// </summary>
        public CommsInterface()
        {
            ConnectionStateChanged += new EventHandler<ConnectionStateEventArgs>(OnConnectionStateChange);
            _callbackDelegate = CommsLibraryCallBack;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Any exception, from a missing library or export or from the call itself, is swallowed
        /// and reported as false. Exports bound before the failure stay bound.
        /// </summary>
        public Boolean Initialise()
        {
            Boolean initialised = false;

            try
            {
                DataserverConfiguration config = new DataserverConfiguration();

                IntPtr ptr = LoadLibrary(config.CommsLibraryPath);

                IntPtr func = GetProcAddress(ptr, "BaudRate");
                _baudRate = (BaudRate_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(BaudRate_DLL));

                func = GetProcAddress(ptr, "Close");
                _close = (Close_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(Close_DLL));

                func = GetProcAddress(ptr, "Initialise");
                _intialise = (Initialise_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(Initialise_DLL));

                func = GetProcAddress(ptr, "UnInitialise");
                _unInitialise = (UnInitialise_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(UnInitialise_DLL));

                func = GetProcAddress(ptr, "Name");
                _name = (Name_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(Name_DLL));

                func = GetProcAddress(ptr, "Open");
                _open = (Open_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(Open_DLL));

                func = GetProcAddress(ptr, "Quality");
                _quality = (Quality_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(Quality_DLL));

                func = GetProcAddress(ptr, "Receive");
                _receive = (Receive_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(Receive_DLL));

                func = GetProcAddress(ptr, "Reset");
                _reset = (Reset_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(Reset_DLL));

                func = GetProcAddress(ptr, "Send");
                _send = (Send_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(Send_DLL));

                func = GetProcAddress(ptr, "SetCTS");
                _setCTS = (SetCTS_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(SetCTS_DLL));

                func = GetProcAddress(ptr, "SetDSR");
                _setDSR = (SetDSR_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(SetDSR_DLL));

                func = GetProcAddress(ptr, "SetDTR");
                _setDTR = (SetDTR_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(SetDTR_DLL));

                func = GetProcAddress(ptr, "SetRTS");
                _setRTS = (SetRTS_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(SetRTS_DLL));

                func = GetProcAddress(ptr, "Version");
                _version = (Version_DLL)Marshal.GetDelegateForFunctionPointer(func, typeof(Version_DLL));

                List<String> paramList = config.GetConfigurationParameters();
                // The trailing null becomes a null pointer that ends the array for the native
                // side; ["a", "b"] is passed as three entries.
                paramList.Add(null);
                initialised = _intialise(paramList.ToArray(), _callbackDelegate);
            }
            catch
            {
            }

            return initialised;
        }

        /// <summary>
        /// Each wrapper from here calls its bound delegate directly, so it needs an Initialise that
        /// bound it; an unbound delegate throws NullReferenceException.
        /// </summary>
        public Int32 SetBaudRate(Int32 baud)
        {
            return (_baudRate(baud));
        }

        public void Close()
        {
            _close();
        }

        public String CommsLibraryName()
        {
            // Copies the library's returned ANSI string into a managed string; the native pointer
            // is not freed here.
            return Marshal.PtrToStringAnsi(_name());
        }

        public Boolean Open()
        {
            return _open();
        }

        public Int32 Quality()
        {
            return _quality();
        }

        /// <summary>
        /// Returns the count of bytes the library wrote into buffer.
        /// </summary>
        public Int32 Receive(ref Byte[] buffer, Int32 length)
        {
            return _receive(buffer, length);
        }

        public Boolean Reset()
        {
            return _reset();
        }

        public Int32 Send(Byte[] buffer, Int32 length)
        {
            return _send(buffer, length);
        }

        public Boolean SetCTS(Boolean state)
        {
            return _setCTS(state);
        }

        public Boolean SetDSR(Boolean state)
        {
            return _setDSR(state);
        }

        public Boolean SetDTR(Boolean state)
        {
            return _setDTR(state);
        }

        public Boolean SetRTS(Boolean state)
        {
            return _setRTS(state);
        }

        public Int32 Version()
        {
            return _version();
        }

        public Boolean UnInitialise()
        {
            return _unInitialise();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs on every ConnectionStateChanged event; a false state calls the native Reset.
        /// </summary>
        protected virtual void OnConnectionStateChange(object sender, ConnectionStateEventArgs e)
        {
            if (!e.connectionState)
                _reset();
        }
        #endregion

        #region Event Interfaces

        public class ConnectionStateEventArgs : EventArgs
        {
            public readonly Boolean connectionState;
            public ConnectionStateEventArgs(Boolean state)
            {
                connectionState = state;
            }
        }

        public class ReceiveEventArgs : EventArgs
        {
            public readonly Byte[] data;

            public ReceiveEventArgs(Byte[] data)
            {
                this.data = data;
            }
        }

        public class SentEventArgs : EventArgs
        {
            public Int32 count;

            public SentEventArgs(int count)
            {
                this.count = count;
            }
        }

        public class ErrorEventArgs : EventArgs
        {
            public eGENERICPORT_ERROR Error;

            /// <summary>
            /// Any integer is accepted by the cast, including codes with no named enum member.
            /// </summary>
            public ErrorEventArgs(int errorCode)
            {
                Error = (eGENERICPORT_ERROR)errorCode;
            }
        }

        #endregion

        #region Callback Function

        /// <summary>
        /// Returns 0 for every message. NOP, CTS, DSR, LOG and TXEMPTY messages are ignored.
        /// </summary>
        private int CommsLibraryCallBack(eGENERICPORT_MESSAGE type, int info)
        {
            switch (type)
            {
                case eGENERICPORT_MESSAGE.GP_CONNECTION_MESSAGE:
                    {
                        if (ConnectionStateChanged != null)
                        {
                            // Any positive info means connected; zero or negative means
                            // disconnected.
                            ConnectionStateChanged(this, new ConnectionStateEventArgs((info > 0)));
                        }

                        break;
                    }
                case eGENERICPORT_MESSAGE.GP_RXDATA_MESSAGE:
                    {
                        // For example, info 10 asks for 11 bytes; with info 0 or below, reads are
                        // 200 bytes each.
                        Int32 length = (info > 0) ? info + 1 : 200;                 // extra byte ensures the comms library will place all currently available bytes into the buffer
                        Int32 received = 0;
                        do
                        {

                            Byte[] buffer = new Byte[length];

                            // A fresh buffer is used on each pass, and only the received bytes are
                            // copied out, so handlers get an array of exactly that length.
                            received = _receive(buffer, length);

                            if (received > 0)
                            {
                                Byte[] data = new Byte[received];
                                Array.Copy(buffer, 0, data, 0, received);

                                if (DataReceived != null)
                                {
                                    DataReceived(this, new ReceiveEventArgs(data));
                                }
                            }

                        } while (received == length);

                        break;
                    }
                case eGENERICPORT_MESSAGE.GP_TXDATA_MESSAGE:
                    {
                        if (DataSent != null)
                        {
                            // info is passed through as the sent byte count.
                            DataSent(this, new SentEventArgs(info));
                        }

                        break;
                    }
                case eGENERICPORT_MESSAGE.GP_ERROR_MESSAGE:
                    {
                        if (Error != null)
                        {
                            Error(this, new ErrorEventArgs(info));
                        }

                        break;
                    }
                case eGENERICPORT_MESSAGE.GP_BREAK_MESSAGE:
                    {
                        /* How we deal with a break will be down to each individual implementation */
                        break;
                    }
            }

            return 0;
        }

        #endregion

        #region IDispose Interface

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Uninitialises the library only when that export was bound. The disposed flag is set
        /// either way, so repeat calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing && _unInitialise != null)
                {
                    _unInitialise();
                }
            }

            disposed = true;
        }

        #endregion

        #region Private Members

        private Boolean disposed = false;
        private COMMSPROC _callbackDelegate;
        #endregion
    }
}
