namespace Brinetra.ThreeG.Runtime.CommsFramework.Services
{
    using System;
    using System.Collections.Generic;
    using Brinetra.ThreeG.DataTypes;
    using Brinetra.ThreeG.DataTypes.Errors;
    using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
    using Brinetra.ThreeG.Runtime.CommsFramework.FaultCodes;
    using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
    using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
    using Brinetra.ThreeG.Utilities.Attributes;

    /// <summary>
    /// CCP Service
    /// </summary>
    public class CCPServices : Service
    {
        /// <summary>
        /// Command return code
        /// </summary>
        public enum CCPCommandReturnCode : byte
        {
            /// <summary>Acknowledge</summary>
            Acknowledge = 0x00,

            /// <summary> DAQ Processor Overload, sent with ACK, CMD processed</summary>
            DAQProcessorOverload = 0x01,

            /// <summary> Command Processor Busy, CMD rejected</summary>
            CommandProcessorBusy = 0x10,

            /// <summary> DAQ Processor Busy, DTO rejected</summary>
            DAQProcessorBusy = 0x11,

            /// <summary> Internal timeout, e.g. calibration or NV memory not accessible</summary>
            InternalTimeout = 0x12,

            /// <summary> Key Request, Unlock CMD mandatory (positive Return from Get_Seed)</summary>
            KeyRequest = 0x18,

            /// <summary> Session Status Request, Status byte should be set</summary>
            SessionStatusRequest = 0x19,

            /// <summary> cold start request, CCP-driver should send cold start and build virtual memory</summary>
            coldStartRequest = 0x20,

            /// <summary> Calibration data init request, CCP-driver should initialize calibration data</summary>
            CalDataInitRequest = 0x21,

            /// <summary> DAQ list init request, CCP-driver should initialize daq list</summary>
            DAQListInitRequest = 0x22,

            /// <summary> Code Update request, CCP-driver should finish first code update cycle</summary>
            CodeUpdateRequest = 0x23,

            /// <summary> Unknown command</summary>
            UnknownCommand = 0x30,

            /// <summary> Command syntax</summary>
            CommandSyntax = 0x31,

            /// <summary> Parameter(s) out of range</summary>
            ParameterOutOfRange = 0x32,

            /// <summary> Access denied, Seed & Key is required</summary>
            AccessDenied = 0x33,

            /// <summary> Overload</summary>
            Overload = 0x34,

            /// <summary> Resource/Function Busy, programming mode not available</summary>
            AccessLocked = 0x35,

            /// <summary> Requested page not available, Resource/Function not available</summary>
            ResourceFunctionNotAvailable = 0x36
        }

        /// <summary>
        /// Command return pid
        /// </summary>
        public enum CCPCommandReturnPID : byte
        {
            /// <summary>Return message</summary>
            ReturnMessage = 0xFF,

            /// <summary>Event Message</summary>
            EventMessage = 0xFE,

            /// <summary>Acquisition message</summary>
            AcquisitionMessage = 0xFD
        }

        /// <summary>
        /// Command code
        /// All commands are identified by their command code
        /// </summary>
        public enum CCPCommandCode : byte
        {
            /// <summary>Connect to ECU</summary>
            Connect = 0x01,

            /// <summary>Returns current CCP version implemented by the ECU</summary>
            GetCcpVersion = 0x1B,

            /// <summary>Exchange station information (e.g. availability information)</summary>
            ExchangeId = 0x17,

            /// <summary>Get a Seed or a unique key for privileged access</summary>
            GetSeed = 0x12,

            /// <summary>Unlock one protection, after getting the right key for the ECU</summary>
            Unlock = 0x13,

            /// <summary>Set memory transfer address</summary>
            SetMta = 0x02,

            /// <summary>Download 4 bytes to RAM address</summary>
            Download = 0x03,

            /// <summary>Download 6 bytes to RAM address</summary>
            Download6 = 0x23,

            /// <summary>Upload memory (size X)</summary>
            Upload = 0x04,

            /// <summary>Short Upload memory (size X/address)</summary>
            ShortUp = 0x0F,

            /// <summary>Select Calibration Data Page</summary>
            SelectCalPage = 0x11,

            /// <summary>Get size of a DAQ list</summary>
            GetDaqSize = 0x14,

            /// <summary>Set DAQ list pointer, DAQ list number</summary>
            SetDaqPtr = 0x15,

            /// <summary>Write list entry to ODT number</summary>
            WriteDaq = 0x16,

            /// <summary>Start/stop transfer of daq-lists</summary>
            StartStop = 0x06,

            /// <summary>Disconnect from data aqcuisition mode</summary>
            Disconnect = 0x07,

            /// <summary>Set session status bits</summary>
            SetSStatus = 0x0C,

            /// <summary>Requests session status</summary>
            GetSStatus = 0x0D,

            /// <summary>Build Checksum for RAM range</summary>
            BuildChksum = 0x0E,

            /// <summary>Clear Flash memory</summary>
            ClearMemory = 0x10,

            /// <summary>Program flash memory block, no address specification</summary>
            Program = 0x18,

            /// <summary>Program flash memory block, no address specification</summary>
            Program6 = 0x22,

            /// <summary>Move RAM memory block, memory block size</summary>
            Move = 0x19,

            /// <summary>Test availability</summary>
            Test = 0x05,

            /// <summary>Requests active calibration data page</summary>
            GetActiveCalPage = 0x09,

            /// <summary>Starts/stops data transmission for synchroneous acquisition</summary>
            StartStopAll = 0x08,

            /// <summary>Diagnostic service</summary>
            DiagService = 0x20,

            /// <summary>Action service</summary>
            ActionService = 0x21,
        }

        /// <summary>
        /// Security Algorithem
        /// </summary>
        /// <param name="seed">Seed for key</param>
        /// <returns>Key for algorithm</returns>
        public delegate byte[] SecurityAlgorithm(byte[] seed);

        /// <summary>
        /// The REQ_CMD position in byte array
        /// </summary>
        public const byte CCP_REQ_CMD_POS = 0;

        /// <summary>
        /// The REQ_CTR position in byte array
        /// <remarks>This contains the command counter as part of the CCP standard</remarks>
        /// </summary>
        public const byte CCP_REQ_CTR_POS = 1;

        /// <summary>
        /// The REQ_DATA position in byte array
        /// <remarks>This is the start of the request data as part of the CCP standard</remarks>
        /// </summary>
        public const byte CCP_REQ_DATA_START_POS = 2;

        /// <summary>
        /// The RSP_PID position in byte array
        /// <remarks>This contains the return PID as part of the CCP standard</remarks>
        /// </summary>
        public const byte CCP_RSP_PID_POS = 0;

        /// <summary>
        /// The RSP_ERR position in byte array
        /// <remarks>This contains the command return error code as part of the CCP standard</remarks>
        /// </summary>
        public const byte CCP_RSP_ERR_POS = 1;

        /// <summary>
        /// The RSP_CTR position in byte array
        /// <remarks>This contains the command counter as part of the CCP standard</remarks>
        /// </summary>
        public const byte CCP_RSP_CTR_POS = 2;

        /// <summary>
        /// The RSP_DATA position in byte array
        /// <remarks>This is the start of the response data as part of the CCP standard</remarks>
        /// </summary>
        public const byte CCP_RSP_DATA_START_POS = 3;

        /// <summary>
        /// CCP Command Counter
        /// </summary>
        private byte _commandCounter = 0x9D; // Commands

        /// <summary>
        /// Initializes a new instance of the <see cref="CCPServices"/> class.
        /// </summary>
        /// <param name="channel">The pass through channel being used for communications.</param>
        /// <param name="faultCodeDecoder">Decodes Fault Codes into readable Faults</param>
        /// <param name="config">Service Configuration</param>
        public CCPServices(Channel channel, FaultCodeDecoder faultCodeDecoder, Configuration config)
            : base(channel, faultCodeDecoder, config)
        {
        }
        #region Session Services

        /// <summary>
        /// Starts the comms.
        /// </summary>
        /// <param name="keyBytes">The key bytes.</param>
        /// <returns>Operation result error</returns>
        public override Brinetra.ThreeG.DataTypes.Errors.Error StartComms(out byte[][] keyBytes)
        {
            // Every override in this region returns a CriticalError with NotImplementedException
            // and sets its out value to null, or -1 for ClearFaults.
            keyBytes = null;
            return new Brinetra.ThreeG.DataTypes.Errors.Error(
                new NotImplementedException(),
                ErrorLevel.CriticalError,
                ErrorNumberType.ServiceDevelopmentError,
                "CCPServices StartComms",
                string.Empty);
        }

        /// <summary>
        /// Stops the comms.
        /// </summary>
        /// <param name="responseData">The response data.</param>
        /// <returns>Operation result error</returns>
        public override Brinetra.ThreeG.DataTypes.Errors.Error StopComms(out byte[] responseData)
        {
            responseData = null;
            return new Brinetra.ThreeG.DataTypes.Errors.Error(
                new NotImplementedException(),
                ErrorLevel.CriticalError,
                ErrorNumberType.ServiceDevelopmentError,
                "CCPServices StopComms",
                string.Empty);
        }
        #endregion

        #region Protocol 

        /// <summary>
        /// Reads the ident.
        /// </summary>
        /// <param name="ident">The ident.</param>
        /// <returns>Operation result error</returns>
        public override Brinetra.ThreeG.DataTypes.Errors.Error ReadIdent(out Ident ident)
        {
            ident = null;
            return new Brinetra.ThreeG.DataTypes.Errors.Error(
                new NotImplementedException(),
                ErrorLevel.CriticalError,
                ErrorNumberType.ServiceDevelopmentError,
                "CCPServices ReadIdent",
                string.Empty);
        }

        /// <summary>
        /// Reads the faults.
        /// </summary>
        /// <param name="faults">The faults.</param>
        /// <param name="args">Arguements to control this service</param>
        /// <returns>Operation result error</returns>
        public override Brinetra.ThreeG.DataTypes.Errors.Error ReadFaults(out Fault[] faults, params object[] args)
        {
            faults = null;
            return new Brinetra.ThreeG.DataTypes.Errors.Error(
                new NotImplementedException(),
                ErrorLevel.CriticalError,
                ErrorNumberType.ServiceDevelopmentError,
                "CCPServices ReadFault",
                string.Empty);
        }

        /// <summary>
        /// Clears the faults.
        /// </summary>
        /// <param name="count">The count of faults cleared.</param>
        /// <returns>Operation result error</returns>
        public override Brinetra.ThreeG.DataTypes.Errors.Error ClearFaults(out int count)
        {
            count = -1;
            return new Brinetra.ThreeG.DataTypes.Errors.Error(
                new NotImplementedException(),
                ErrorLevel.CriticalError,
                ErrorNumberType.ServiceDevelopmentError,
                "CCPServices ClearFaults",
                string.Empty);
        }

        /// <summary>
        /// Resets the ECU.
        /// </summary>
        /// <param name="resetMode">Reset mode</param>
        /// <returns>Operation result error</returns>
        public override Brinetra.ThreeG.DataTypes.Errors.Error ResetEcu(params byte[] resetMode)
        {
            return new Brinetra.ThreeG.DataTypes.Errors.Error(
                new NotImplementedException(),
                ErrorLevel.CriticalError,
                ErrorNumberType.ServiceDevelopmentError,
                "CCPServices ResetEcu",
                string.Empty);
        }

        /// <summary>
        /// Reads the memory.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="length">The length.</param>
        /// <param name="data">The data.</param>
        /// <returns>Operation result error</returns>
        public override Brinetra.ThreeG.DataTypes.Errors.Error ReadMemory(int address, int length, out byte[] data)
        {
            data = null;
            return new Brinetra.ThreeG.DataTypes.Errors.Error(
                new NotImplementedException(),
                ErrorLevel.CriticalError,
                ErrorNumberType.ServiceDevelopmentError,
                "CCPServices ReadMemory",
                string.Empty);
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="length">The length.</param>
        /// <param name="data">The data.</param>
        /// <returns>Operation result error</returns>
        public override Brinetra.ThreeG.DataTypes.Errors.Error ReadData(int id, int length, out byte[] data)
        {
            data = null;
            return new Brinetra.ThreeG.DataTypes.Errors.Error(
                new NotImplementedException(),
                ErrorLevel.CriticalError,
                ErrorNumberType.ServiceDevelopmentError,
                "CCPServices ReadData",
                string.Empty);
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="length">The length.</param>
        /// <param name="data">The data.</param>
        /// <returns>Operation result error</returns>
        public override Brinetra.ThreeG.DataTypes.Errors.Error ReadData(byte id, int length, out byte[] data)
        {
            data = null;
            return new Brinetra.ThreeG.DataTypes.Errors.Error(
                new NotImplementedException(),
                ErrorLevel.CriticalError,
                ErrorNumberType.ServiceDevelopmentError,
                "CCPServices ReadData",
                string.Empty);
        }

        /// <summary>
        /// Writes the memory.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="data">The data.</param>
        /// <returns>Operation result error</returns>
        public override Brinetra.ThreeG.DataTypes.Errors.Error WriteMemory(int address, byte[] data)
        {
            return new Brinetra.ThreeG.DataTypes.Errors.Error(
                new NotImplementedException(),
                ErrorLevel.CriticalError,
                ErrorNumberType.ServiceDevelopmentError,
                "CCPServices WriteMemory",
                string.Empty);
        }

        /// <summary>
        /// Writes the data.
        /// </summary>
        /// <param name="id">The data identifier.</param>
        /// <param name="data">The data.</param>
        /// <returns>Operation result error</returns>
        public override Brinetra.ThreeG.DataTypes.Errors.Error WriteData(int id, byte[] data)
        {
            return new Brinetra.ThreeG.DataTypes.Errors.Error(
                new NotImplementedException(),
                ErrorLevel.CriticalError,
                ErrorNumberType.ServiceDevelopmentError,
                "CCPServices WriteData",
                string.Empty);
        }

        /// <summary>
        /// Writes the data.
        /// </summary>
        /// <param name="id">The data identifier.</param>
        /// <param name="data">The data.</param>
        /// <returns>Operation result error</returns>
        public override Brinetra.ThreeG.DataTypes.Errors.Error WriteData(byte id, byte[] data)
        {
            return new Brinetra.ThreeG.DataTypes.Errors.Error(
                new NotImplementedException(),
                ErrorLevel.CriticalError,
                ErrorNumberType.ServiceDevelopmentError,
                "CCPServices WriteData",
                string.Empty);
        }
        #endregion

        /// <summary>
        /// Requests the connect.
        /// </summary>
        /// <param name="stationAddress">The station address.</param>
        /// <param name="masterDeviceIDInfo">The master device ID info.</param>
        /// <param name="availabilityMask">The availability mask.</param>
        /// <param name="protectionMask">The protection mask.</param>
        /// <returns>Operation result error</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public virtual Brinetra.ThreeG.DataTypes.Errors.Error RequestConnect(short stationAddress, byte[] masterDeviceIDInfo, out byte availabilityMask, out byte protectionMask)
        {
            // The short form always disconnects on a failed exchange.
            return this.RequestConnect(stationAddress, masterDeviceIDInfo, out availabilityMask, out protectionMask, true);
        }

        /// <summary>
        /// Requests the connect.
        /// </summary>
        /// <param name="stationAddress">The station address.</param>
        /// <param name="masterDeviceIDInfo">The master device ID info.</param>
        /// <param name="availabilityMask">The availability mask.</param>
        /// <param name="protectionMask">The protection mask.</param>
        /// <param name="onFailDisconnect">if set to <c>true</c> [on fail disconnect].</param>
        /// <returns>Operation result error</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public virtual Brinetra.ThreeG.DataTypes.Errors.Error RequestConnect(short stationAddress, byte[] masterDeviceIDInfo, out byte availabilityMask, out byte protectionMask, bool onFailDisconnect)
        {
            Brinetra.ThreeG.DataTypes.Errors.Error error = null;
            availabilityMask = 0xFF;
            protectionMask = 0xFF;
            Transaction t = this.Connect(stationAddress);

            if (t.Error == null)
            {
                t = this.ExchangeStationIdentifications(masterDeviceIDInfo);

                if (t.Error == null)
                {
                    // Availability and protection masks are read at data offsets 2 and 3 of the
                    // ExchangeId response. The 0xFF defaults stay in place if the exchange fails.
                    availabilityMask = t.ResponsePayload[CCP_RSP_DATA_START_POS + 2];
                    protectionMask = t.ResponsePayload[CCP_RSP_DATA_START_POS + 3];
                }
                else
                {
                    // If ExchangeId fails, its error is returned. If onFailDisconnect is true,
                    // the station is also disconnected.
                    error = t.Error;
                    if (onFailDisconnect)
                    {
                        // The disconnect uses the default mode of 0x01 from the single-argument
                        // overload.
                        this.RequestDisconnect(stationAddress);
                    }
                }
            }
            else
            {
                error = t.Error;
            }

            return error;
        }

        /// <summary>
        /// Requests the security.
        /// </summary>
        /// <param name="resourceMask">The resource mask.</param>
        /// <param name="privilegeStatus">The privilege status.</param>
        /// <returns>Operation result error</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public virtual Brinetra.ThreeG.DataTypes.Errors.Error RequestSecurity(byte resourceMask, out byte privilegeStatus)
        {
            // Passing 0xFF for both masks makes every nonzero resourceMask count as available and
            // protected, so a seed is always requested.
            return this.RequestSecurity(resourceMask, out privilegeStatus, null, 0xFF, 0xFF);
        }

        /// <summary>
        /// Requests the security.
        /// </summary>
        /// <param name="resourceMask">The resource mask.</param>
        /// <param name="privilegeStatus">The privilege status.</param>
        /// <param name="securityAlgorithm">The security algorithm.</param>
        /// <returns>Operation result error</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public virtual Brinetra.ThreeG.DataTypes.Errors.Error RequestSecurity(byte resourceMask, out byte privilegeStatus, SecurityAlgorithm securityAlgorithm)
        {
            return this.RequestSecurity(resourceMask, out privilegeStatus, securityAlgorithm, 0xFF, 0xFF);
        }

        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public virtual Brinetra.ThreeG.DataTypes.Errors.Error RequestSecurity(byte resourceMask, out byte privilegeStatus, byte availabilityMask, byte protectionMask)
        {
            return this.RequestSecurity(resourceMask, out privilegeStatus, null, availabilityMask, protectionMask);
        }

        /// <summary>
        /// Requests the security.
        /// </summary>
        /// <param name="resourceMask">The resource mask.</param>
        /// <param name="privilegeStatus">The privilege status.</param>
        /// <param name="securityAlgorithm">The security algorithm.</param>
        /// <param name="availabilityMask">The availability mask.</param>
        /// <param name="protectionMask">The protection mask.</param>
        /// <returns>Operation result error</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public virtual Brinetra.ThreeG.DataTypes.Errors.Error RequestSecurity(byte resourceMask, out byte privilegeStatus, SecurityAlgorithm securityAlgorithm, byte availabilityMask, byte protectionMask)
        {
            Brinetra.ThreeG.DataTypes.Errors.Error error = null;
            privilegeStatus = 0;

            // The requested resource must be marked available. With the default 0xFF mask this
            // always passes for a nonzero resourceMask, but a resourceMask of 0 always fails.
            if ((resourceMask & availabilityMask) > 0)
            {
                // When the resource is not protected, no seed request is made and the caller is
                // given privilegeStatus equal to resourceMask right away.
                if ((resourceMask & protectionMask) == 0)
                {
                    privilegeStatus = resourceMask;
                }
                else
                {
                    Transaction t = this.GetSeedForKey(resourceMask);

                    if (t.Error == null)
                    {
                        // Index 3 is CCP_RSP_DATA_START_POS. A zero there means the resource is
                        // already unlocked, so the Unlock step is skipped.
                        if (t.ResponsePayload[3] == 0)
                        {
                            privilegeStatus = resourceMask;
                        }
                        else
                        {
                            // The seed is the four bytes right after the protection status byte,
                            // at indexes 4 to 7.
                            byte[] seed = new byte[] { t.ResponsePayload[4], t.ResponsePayload[5], t.ResponsePayload[6], t.ResponsePayload[7] };

                            if (securityAlgorithm != null)
                            {
                                t = this.UnlockProtection(securityAlgorithm(seed));
                            }
                            else
                            {
                                // With no delegate supplied, this calls the virtual
                                // UnlockSecurityAlgorithm. The base version throws, so a derived
                                // service must override it or the caller must pass a delegate.
                                t = this.UnlockProtection(this.UnlockSecurityAlgorithm(seed));
                            }

                            if (t.Error == null)
                            {
                                // The status becomes the byte the ECU returns after unlocking, not
                                // resourceMask, so it can report more or fewer resources than were
                                // requested.
                                privilegeStatus = t.ResponsePayload[3];
                            }
                            else
                            {
                                error = t.Error;
                            }
                        }
                    }
                    else
                    {
                        error = t.Error;
                    }
                }
            }
            else
            {
                error = new Error(
                    new Exception("Invalid resource mask against availability mask"),
                    ErrorLevel.CriticalError,
                    ErrorNumberType.DeviceError,
                    "Invalid resource mask against availability mask",
                    string.Empty);
            }

            return error;
        }

        /// <summary>
        /// Requests the disconnect.
        /// </summary>
        /// <param name="stationAddress">The station address.</param>
        /// <returns>null if success, otherwise an Exception</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public virtual Brinetra.ThreeG.DataTypes.Errors.Error RequestDisconnect(short stationAddress)
        {
            return this.RequestDisconnect(stationAddress, 0x01);
        }

        /// <summary>
        /// Requests the disconnect.
        /// </summary>
        /// <param name="stationAddress">The station address.</param>
        /// <param name="disconnectMode">The disconnect mode.</param>
        /// <returns>null if success, otherwise an Exception</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public virtual Brinetra.ThreeG.DataTypes.Errors.Error RequestDisconnect(short stationAddress, byte disconnectMode)
        {
            Brinetra.ThreeG.DataTypes.Errors.Error error = null;

            Transaction t = this.Disconnect(stationAddress, disconnectMode);

            if (t.Error != null)
            {
                error = t.Error;
            }

            return error;
        }

        /// <summary>
        /// Requests the clear memory.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="memorySize">Size of the memory.</param>
        /// <returns>null if success, otherwise an Exception</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public virtual Brinetra.ThreeG.DataTypes.Errors.Error RequestClearMemory(UInt64 address, UInt64 memorySize)
        {
            Brinetra.ThreeG.DataTypes.Errors.Error error = null;

            // The MTA is set to the block start first, because the ClearMemory command itself
            // carries no full address.
            Transaction t = this.SetMemoryTransferAddress(0x00, 0x00, address);

            if (t.Error == null)
            {
                t = this.ClearMemory(address, memorySize);

                if (t.Error != null)
                {
                    error = t.Error;
                }
            }
            else
            {
                error = t.Error;
            }

            return error;
        }

        /// <summary>
        /// Requests the memory block move.
        /// </summary>
        /// <param name="sourceAddress">The source address.</param>
        /// <param name="destinationAddress">The destination address.</param>
        /// <param name="memorySize">Size of the memory.</param>
        /// <returns>null if success, otherwise an Exception</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public virtual Brinetra.ThreeG.DataTypes.Errors.Error RequestMoveMemoryBlock(UInt64 sourceAddress, UInt64 destinationAddress, UInt64 memorySize)
        {
            Brinetra.ThreeG.DataTypes.Errors.Error error = null;

            Transaction t = this.SetMemoryTransferAddress(0x00, 0x00, sourceAddress);

            if (t.Error == null)
            {
                // The source goes to MTA 0 and the destination to MTA 1 before Move. Move carries
                // only the size, so both transfer addresses have to be set first, in this order.
                t = this.SetMemoryTransferAddress(0x01, 0x00, destinationAddress);

                if (t.Error == null)
                {
                    t = this.MoveMemoryBlock(memorySize);

                    if (t.Error != null)
                    {
                        error = t.Error;
                    }
                }
                else
                {
                    error = t.Error;
                }
            }
            else
            {
                error = t.Error;
            }

            return error;
        }

        /// <summary>
        /// Requests the build checksum.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="memorySize">Size of the memory.</param>
        /// <param name="checksum">The checksum.</param>
        /// <returns>null if success, otherwise an Exception</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public virtual Brinetra.ThreeG.DataTypes.Errors.Error RequestBuildChecksum(UInt64 address, UInt64 memorySize, out byte[] checksum)
        {
            Brinetra.ThreeG.DataTypes.Errors.Error error = null;
            checksum = null;
            Transaction t = this.SetMemoryTransferAddress(0x00, 0x00, address);

            if (t.Error == null)
            {
                t = this.BuildChecksum(memorySize);

                if (t.Error == null)
                {
                    // The first response data byte is the checksum length. Only lengths 0 to 4 are
                    // copied. A larger length leaves checksum null while still returning no error.
                    byte size = t.ResponsePayload[CCP_RSP_DATA_START_POS];

                    // The size >= 0 test is always true for a byte, so only the upper bound of 4
                    // matters.
                    if (size >= 0 && size <= 4)
                    {
                        checksum = new byte[size];

                        for (int i = 0; i < size; i++)
                        {
                            checksum[i] = t.ResponsePayload[CCP_RSP_DATA_START_POS + 1 + i];
                        }
                    }
                }
                else
                {
                    error = t.Error;
                }
            }
            else
            {
                error = t.Error;
            }

            return error;
        }

        #region CCP Services

        /// <summary>
        /// Connects the specified station address.
        /// </summary>
        /// <param name="stationAddress">The station address.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction Connect(short stationAddress)
        {
            byte[] requestData = new byte[2];
            // The station address is sent low byte first. For example, 0x1234 is sent as 34 12.
            requestData[0] = (byte)(stationAddress & 0xFF); // Low
            requestData[1] = (byte)((stationAddress >> 8) & 0xFF); // High

            return this.DoServiceTransaction((byte)CCPCommandCode.Connect, 0x02, requestData);
        }

        /// <summary>
        /// Exchanges the station identifications.
        /// </summary>
        /// <param name="masterDeviceIDInfo">The master device ID info.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction ExchangeStationIdentifications(byte[] masterDeviceIDInfo)
        {
            return this.DoServiceTransaction((byte)CCPCommandCode.ExchangeId, 0x02, masterDeviceIDInfo);
        }

        /// <summary>
        /// Gets the seed for key.
        /// </summary>
        /// <param name="resourceMask">The resource mask.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction GetSeedForKey(byte resourceMask)
        {
            return this.DoServiceTransaction((byte)CCPCommandCode.GetSeed, 0x02, resourceMask);
        }

        /// <summary>
        /// Unlocks the protection.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction UnlockProtection(byte[] key)
        {
            return this.DoServiceTransaction((byte)CCPCommandCode.Unlock, 0x02, key);
        }

        /// <summary>
        /// Sets the memory transfer address.
        /// </summary>
        /// <param name="mtaNumber">The mta number.</param>
        /// <param name="addressExtension">The address extension.</param>
        /// <param name="address">The address.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction SetMemoryTransferAddress(byte mtaNumber, byte addressExtension, UInt64 address)
        {
            // The address is little-endian and only its low 32 bits are sent. For example,
            // 0x1_0000_0010 is sent as 10 00 00 00.
            byte[] requestData = new byte[4];
            requestData[0] = (byte)(address & 0x000000FF);
            requestData[1] = (byte)((address >> 8) & 0x000000FF);
            requestData[2] = (byte)((address >> 16) & 0x000000FF);
            requestData[3] = (byte)((address >> 24) & 0x000000FF);

            return this.SetMemoryTransferAddress(mtaNumber, addressExtension, requestData);
        }

        /// <summary>
        /// Sets the memory transfer address.
        /// </summary>
        /// <param name="mtaNumber">The mta number.</param>
        /// <param name="addressExtension">The address extension.</param>
        /// <param name="address">The address.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction SetMemoryTransferAddress(byte mtaNumber, byte addressExtension, byte[] address)
        {
            byte[] requestData = new byte[6];
            requestData[0] = mtaNumber;
            requestData[1] = addressExtension;
            // Exactly 4 address bytes are required. A shorter array throws, and any bytes after
            // the fourth are ignored.
            Array.Copy(address, 0, requestData, 2, 4);

            return this.DoServiceTransaction((byte)CCPCommandCode.SetMta, 0x02, requestData);
        }

        /// <summary>
        /// Datas the download.
        /// </summary>
        /// <param name="dataSize">Size of the data.</param>
        /// <param name="data">The data.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction DataDownload(byte dataSize, byte[] data)
        {
            byte[] requestData = new byte[6];
            requestData[0] = dataSize;
            // The size byte is sent as given and is not checked against data.Length. At most 5
            // data bytes fit after it.
            Array.Copy(data, 0, requestData, 1, data.Length > 5 ? 5 : data.Length);
            return this.DoServiceTransaction((byte)CCPCommandCode.Download, 0x02, requestData);
        }

        /// <summary>
        /// Datas the download6 bytes.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction DataDownload6Bytes(byte[] data)
        {
            return this.DoServiceTransaction((byte)CCPCommandCode.Download6, 0x02, data);
        }

        /// <summary>
        /// Datas the upload.
        /// </summary>
        /// <param name="dataSize">Size of the data.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction DataUpload(byte dataSize)
        {
            return this.DoServiceTransaction((byte)CCPCommandCode.Upload, 0x02, dataSize);
        }

        /// <summary>
        /// Shorts the upload.
        /// </summary>
        /// <param name="dataSize">Size of the data.</param>
        /// <param name="addressExtension">The address extension.</param>
        /// <param name="address">The address.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction ShortUpload(byte dataSize, byte addressExtension, byte[] address)
        {
            byte[] requestData = new byte[6];
            requestData[0] = dataSize;
            requestData[1] = addressExtension;
            Array.Copy(address, 0, requestData, 2, 4);

            return this.DoServiceTransaction((byte)CCPCommandCode.ShortUp, 0x02, requestData);
        }

        /// <summary>
        /// Selects the calibration data page.
        /// </summary>
        /// <returns>
        /// Transaction object
        /// </returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction SelectCalibrationDataPage()
        {
            return this.DoServiceTransaction((byte)CCPCommandCode.SelectCalPage, 0x02, new byte[0]);
        }

        /// <summary>
        /// Gets the size of the DA Q list.
        /// </summary>
        /// <param name="daqListNumber">The DAQ list number.</param>
        /// <param name="dtoIdentifier">The dto identifier.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction GetSizeOfDAQList(byte daqListNumber, byte[] dtoIdentifier)
        {
            byte[] requestData = new byte[6];
            requestData[0] = daqListNumber;
            // Index 1 stays zero and the identifier fills indexes 2 to 5.
            Array.Copy(dtoIdentifier, 0, requestData, 2, 4);

            return this.DoServiceTransaction((byte)CCPCommandCode.GetDaqSize, 0x02, requestData);
        }

        /// <summary>
        /// Sets the DA Q list pointer.
        /// </summary>
        /// <param name="daqListNumber">The daq list number.</param>
        /// <param name="odtNumber">The odt number.</param>
        /// <param name="elementNumber">The element number.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction SetDAQListPointer(byte daqListNumber, byte odtNumber, byte elementNumber)
        {
            byte[] requestData = new byte[3];
            requestData[0] = daqListNumber;
            requestData[1] = odtNumber;
            requestData[2] = elementNumber;

            return this.DoServiceTransaction((byte)CCPCommandCode.SetDaqPtr, 0x02, requestData);
        }

        /// <summary>
        /// Writes the DA Q list entry.
        /// </summary>
        /// <param name="daqElementSize">Size of the daq element.</param>
        /// <param name="addressExtension">The address extension.</param>
        /// <param name="address">The address.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction WriteDAQListEntry(byte daqElementSize, byte addressExtension, UInt64 address)
        {
            byte[] requestData = new byte[4];
            requestData[0] = (byte)(address & 0x000000FF);
            requestData[1] = (byte)((address >> 8) & 0x000000FF);
            requestData[2] = (byte)((address >> 16) & 0x000000FF);
            requestData[3] = (byte)((address >> 24) & 0x000000FF);

            return this.WriteDAQListEntry(daqElementSize, addressExtension, requestData);
        }

        /// <summary>
        /// Writes the DA Q list entry.
        /// </summary>
        /// <param name="daqElementSize">Size of the daq element.</param>
        /// <param name="addressExtension">The address extension.</param>
        /// <param name="address">The address.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction WriteDAQListEntry(byte daqElementSize, byte addressExtension, byte[] address)
        {
            byte[] requestData = new byte[6];
            requestData[0] = daqElementSize;
            requestData[1] = addressExtension;
            Array.Copy(address, 0, requestData, 2, 4);

            return this.DoServiceTransaction((byte)CCPCommandCode.WriteDaq, 0x02, requestData);
        }

        /// <summary>
        /// Starts the stop data transmission.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="daqListNumber">The daq list number.</param>
        /// <param name="lastODTNumber">The last ODT number.</param>
        /// <param name="eventChannelNo">The event channel no.</param>
        /// <param name="transmissionRatePrescaler">The transmission rate prescaler.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction StartStopDataTransmission(byte mode, byte daqListNumber, byte lastODTNumber, byte eventChannelNo, short transmissionRatePrescaler)
        {
            byte[] requestData = new byte[6];
            requestData[0] = mode;
            requestData[1] = daqListNumber;
            requestData[2] = lastODTNumber;
            requestData[3] = eventChannelNo;
            // The prescaler is little-endian, the same as the station address in Connect. For
            // example, 0x0102 is sent as 02 01.
            requestData[4] = (byte)(transmissionRatePrescaler & 0x00FF); // Low
            requestData[5] = (byte)((transmissionRatePrescaler >> 8) & 0x00FF); // High

            return this.DoServiceTransaction((byte)CCPCommandCode.StartStop, 0x02, requestData);
        }

        /// <summary>
        /// Disconnects the specified station address.
        /// </summary>
        /// <param name="stationAddress">The station address.</param>
        /// <param name="disconnectMode">The disconnect mode.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction Disconnect(short stationAddress, byte disconnectMode)
        {
            byte[] requestData = new byte[4];
            // The expression evaluates to index 0, so the mode comes first. Index 1 is left zero,
            // and the station address follows at indexes 2 and 3.
            requestData[CCP_REQ_DATA_START_POS - 2 + 0] = disconnectMode;
            requestData[2] = (byte)(stationAddress & 0x00FF);  // Low
            requestData[3] = (byte)((stationAddress >> 8) & 0x00FF); // High

            return this.DoServiceTransaction((byte)CCPCommandCode.Disconnect, 0x02, requestData);
        }

        /// <summary>
        /// Sets the session status.
        /// </summary>
        /// <param name="sessionStatus">The session status.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction SetSessionStatus(byte sessionStatus)
        {
            return this.DoServiceTransaction((byte)CCPCommandCode.SetSStatus, 0x02, sessionStatus);
        }

        /// <summary>
        /// Gets the session status.
        /// </summary>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction GetSessionStatus()
        {
            return this.DoServiceTransaction((byte)CCPCommandCode.GetSStatus, 0x02, new byte[0]);
        }

        /// <summary>
        /// Builds the checksum.
        /// </summary>
        /// <param name="blockSize">Size of the block.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction BuildChecksum(UInt64 blockSize)
        {
            byte[] requestData = new byte[4];
            requestData[0] = (byte)(blockSize & 0x000000FF);
            requestData[1] = (byte)((blockSize >> 8) & 0x000000FF);
            requestData[2] = (byte)((blockSize >> 16) & 0x000000FF);
            requestData[3] = (byte)((blockSize >> 24) & 0x000000FF);
            // Four little-endian size bytes. The upper 32 bits of blockSize are dropped.
            return this.BuildChecksum(requestData);
        }

        /// <summary>
        /// Builds the checksum.
        /// </summary>
        /// <param name="blockSize">Size of the block.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction BuildChecksum(byte[] blockSize)
        {
            return this.DoServiceTransaction((byte)CCPCommandCode.BuildChksum, 0x02, blockSize);
        }

        /// <summary>
        /// Clears the memory.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="memorySize">Size of the memory.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction ClearMemory(UInt64 address, UInt64 memorySize)
        {
            byte[] requestData = new byte[5];
            requestData[0] = (byte)(memorySize & 0x000000FF);
            requestData[1] = (byte)((memorySize >> 8) & 0x000000FF);
            requestData[2] = (byte)((memorySize >> 16) & 0x000000FF);
            requestData[3] = (byte)((memorySize >> 24) & 0x000000FF);
            // Only bits 16 to 23 of the address go in the fifth byte. For example, 0x00123456
            // gives size bytes followed by 0x12.
            requestData[4] = (byte)((address >> 16) & 0x000000FF);

            return this.ClearMemory(requestData);
        }

        /// <summary>
        /// Clears the memory.
        /// </summary>
        /// <param name="memorySize">Size of the memory.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction ClearMemory(byte[] memorySize)
        {
            return this.DoServiceTransaction((byte)CCPCommandCode.ClearMemory, 0x02, memorySize);
        }

        /// <summary>
        /// Programs the fast.
        /// </summary>
        /// <param name="TxDataList">All payloads to Program</param>
        /// <returns>Operation result error</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Brinetra.ThreeG.DataTypes.Errors.Error ProgramFast(List<byte[]> TxDataList)
        {
            Brinetra.ThreeG.DataTypes.Errors.Error error = null;

            List<J2534Dll.PASSTHRU_MSG> messages = new List<J2534Dll.PASSTHRU_MSG>();

            foreach (byte[] TxData in TxDataList)
            {
                List<byte> MsgData = new List<byte>();

                J2534Dll.PASSTHRU_MSG msg = new J2534Dll.PASSTHRU_MSG();
                msg.ProtocolID = 5;
                msg.Data = new byte[4128];

                // Payloads shorter than 6 bytes use Program, which carries its own size byte.
                // Payloads of 6 bytes or more use Program6 with no size byte. For example, a
                // 4-byte payload becomes Program, counter, 4, then the data; a 6-byte payload
                // becomes Program6, counter, then the data.
                if (TxData.Length < 6)
                {
                    MsgData.Add((byte)CCPCommandCode.Program);
                }
                else
                {
                    MsgData.Add((byte)CCPCommandCode.Program6);
                }

                // This takes the same counter as DoServiceTransaction, so a batch of N frames
                // advances it by N. Later single commands continue from there.
                MsgData.Add(this._commandCounter++);

                // Only the short form gets a length byte, and the length is the payload's real
                // length, not a padded length.
                if (TxData.Length < 6)
                {
                    MsgData.Add((byte)TxData.Length);
                }

                MsgData.AddRange(TxData);

                // The frame is not padded to 8 bytes, unlike DoServiceTransaction. Its length is
                // whatever the list holds after the payload is added.
                Message SendMsg = this._channel.Protocol.WrapMessage(new Message(MsgData.ToArray(), MsgData.ToArray().Length));

                msg.DataSize = (uint)SendMsg.Length;
                SendMsg.Data.CopyTo(msg.Data, 0);
                // Every message gets the same transmit flags, so the whole batch is sent
                // identically.
                msg.TxFlags = 0x04000040;
                messages.Add(msg);
            }

            try
            {
                J2534Dll.PASSTHRU_MSG[] msgs = messages.ToArray();

                int numMsgs = messages.Count;

                // All frames are written in one call with a timeout of 0. numMsgs is passed by
                // reference and is overwritten with the count the interface reports. That count
                // then sizes the read.
                J2534Error result = J2534Dll.PassThruWriteMsgs(this._channel.Id.Value, msgs, ref numMsgs, 0);

                if (result == J2534Error.STATUS_NOERROR)
                {
                    // The loop below builds message structs but never stores them in Receivemsgs,
                    // so the array passed to the read holds default elements.
                    J2534Dll.PASSTHRU_MSG[] Receivemsgs = new J2534Dll.PASSTHRU_MSG[numMsgs];

                    for (int i = 0; i < numMsgs; i++)
                    {
                        J2534Dll.PASSTHRU_MSG ReceiveMsg = new J2534Dll.PASSTHRU_MSG();
                        ReceiveMsg.ProtocolID = 5;
                        ReceiveMsg.Data = new byte[4128];
                        ReceiveMsg.DataSize = 0;
                        ReceiveMsg.TxFlags = 0;
                    }

                    // The read waits up to 100 ms. numMsgs is passed by reference again and comes
                    // back as the number actually read.
                    result = J2534Dll.PassThruReadMsgs(this._channel.Id.Value, Receivemsgs, ref numMsgs, 100);

                    // Every response read is checked, whatever the batch size.
                    if (numMsgs < 10)
                    {
                        for (int i = 0; i < numMsgs; i++)
                        {
                            // A nonzero byte at index 5 counts as a negative response. Each
                            // failing response overwrites error, so only the last one found is
                            // kept.
                            if (Receivemsgs[i].Data[5] != 0)
                            {
                                error = new Error(
                                    new Exception("Incorrect response detected"),
                                    ErrorLevel.CriticalError,
                                    ErrorNumberType.ProgramError,
                                    "Incorrect response detected",
                                    string.Empty);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < numMsgs; i++)
                        {
                            if (Receivemsgs[i].Data[5] != 0)
                            {
                                error = new Error(
                                    new Exception("Incorrect response detected"),
                                    ErrorLevel.CriticalError,
                                    ErrorNumberType.ProgramError,
                                    "Incorrect response detected",
                                    string.Empty);
                            }
                        }
                    }
                }

                // This check runs after both the write and the read. A read failure replaces any
                // response error found above with the J2534 status.
                if (result != J2534Error.STATUS_NOERROR)
                {
                    error = new Error(
                                    new Exception(result.ToString()),
                                    ErrorLevel.CriticalError,
                                    ErrorNumberType.ProgramError,
                                    "Incorrect response detected",
                                    string.Empty);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the pass-thru calls or from the response indexing is turned
                // into an Error, so the method returns an Error instead of throwing.
                error = new Error(
                                    ex,
                                    ErrorLevel.CriticalError,
                                    ErrorNumberType.ProgramError,
                                    "Brinetra.ThreeG.Runtime.CommsFramework.Services.CCPServices.ProgramFast try/catch exception",
                                    string.Empty);
            }

            return error;
        }

        /// <summary>
        /// Programs the specified data size.
        /// </summary>
        /// <param name="dataSize">Size of the data.</param>
        /// <param name="data">The data.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction Program(byte dataSize, byte[] data)
        {
            byte[] requestData = new byte[6];
            requestData[0] = dataSize;
            // Same layout as DataDownload: the size byte, then up to 5 data bytes, zero-padded.
            Array.Copy(data, 0, requestData, 1, data.Length > 5 ? 5 : data.Length);

            return this.DoServiceTransaction((byte)CCPCommandCode.Program, 0x02, requestData);
        }

        /// <summary>
        /// Programs the program6 bytes.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction Program6Bytes(byte[] data)
        {
            return this.DoServiceTransaction((byte)CCPCommandCode.Program6, 0x02, data);
        }

        /// <summary>
        /// Moves the memory block.
        /// </summary>
        /// <param name="blockSize">Size of the block.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction MoveMemoryBlock(UInt64 blockSize)
        {
            byte[] requestData = new byte[4];
            requestData[0] = (byte)(blockSize & 0x000000FF);
            requestData[1] = (byte)((blockSize >> 8) & 0x000000FF);
            requestData[2] = (byte)((blockSize >> 16) & 0x000000FF);
            requestData[3] = (byte)((blockSize >> 24) & 0x000000FF);

            return this.MoveMemoryBlock(requestData);
        }

        /// <summary>
        /// Moves the memory block.
        /// </summary>
        /// <param name="blockSize">Size of the block.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction MoveMemoryBlock(byte[] blockSize)
        {
            return this.DoServiceTransaction((byte)CCPCommandCode.Move, 0x02, blockSize);
        }

        /// <summary>
        /// Diagnostics the service.
        /// </summary>
        /// <param name="diagnosticServiceNumber">The diagnostic service number.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction DiagnosticService(short diagnosticServiceNumber, byte[] parameters)
        {
            byte[] requestData = new byte[6];
            requestData[0] = (byte)(diagnosticServiceNumber & 0x00FF);  // Low
            requestData[1] = (byte)((diagnosticServiceNumber >> 8) & 0x00FF); // High
            // Up to 4 parameter bytes follow the two-byte service number. A null parameters array
            // throws.
            Array.Copy(parameters, 0, requestData, 2, (parameters.Length > 4 ? 4 : parameters.Length));
            return this.DoServiceTransaction((byte)CCPCommandCode.DiagService, 0x02, requestData);
        }

        /// <summary>
        /// Actions the service.
        /// </summary>
        /// <param name="actionServiceNumber">The action service number.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction ActionService(short actionServiceNumber, byte[] parameters)
        {
            byte[] requestData = new byte[6];
            requestData[0] = (byte)(actionServiceNumber & 0x00FF);  // Low
            requestData[1] = (byte)((actionServiceNumber >> 8) & 0x00FF); // High
            Array.Copy(parameters, 0, requestData, 2, (parameters.Length > 4 ? 4 : parameters.Length));
            return this.DoServiceTransaction((byte)CCPCommandCode.ActionService, 0x02, requestData);
        }

        /// <summary>
        /// Tests the availability.
        /// </summary>
        /// <param name="stationAddress">The station address.</param>
        /// <returns>
        /// Transaction object
        /// </returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction TestAvailability(short stationAddress)
        {
            byte[] requestData = new byte[2];
            requestData[0] = (byte)(stationAddress & 0x00FF);
            requestData[1] = (byte)((stationAddress >> 8) & 0x00FF);

            return this.DoServiceTransaction((byte)CCPCommandCode.Test, 0x02, requestData);
        }

        /// <summary>
        /// Starts the stop synchronised data transmission.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction StartStopSynchronisedDataTransmission(byte mode)
        {
            return this.DoServiceTransaction((byte)CCPCommandCode.StartStopAll, 0x02, mode);
        }

        /// <summary>
        /// Gets the current active calibration data page.
        /// </summary>
        /// <returns>
        /// Transaction object
        /// </returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction GetCurrentlyActiveCalibrationPage()
        {
            return this.DoServiceTransaction((byte)CCPCommandCode.GetActiveCalPage, 0x02, new byte[] { });
        }

        /// <summary>
        /// Gets the implemented version of CCP.
        /// </summary>
        /// <param name="mainProtocolVersion">The main protocol version.</param>
        /// <param name="releaseWithinVersion">The release within version.</param>
        /// <returns>Transaction object</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public Transaction GetImplementedVersionOfCCP(byte mainProtocolVersion, byte releaseWithinVersion)
        {
            byte[] requestData = new byte[2];
            requestData[0] = mainProtocolVersion;
            requestData[1] = releaseWithinVersion;
            return this.DoServiceTransaction((byte)CCPCommandCode.GetCcpVersion, 0x02, requestData);
        }

        /// <summary>
        /// Placeholder implementation, to be overridden by derived services
        /// </summary>
        /// <param name="seed">The seed.</param>
        /// <returns>Never returns, always throws</returns>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.ServiceIncluded)]
        public virtual byte[] UnlockSecurityAlgorithm(byte[] seed)
        {
            // This always throws. The RequestSecurity overloads without a delegate depend on a
            // derived class overriding it.
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion // CCP Services

        #region Helper Methods

        /// <summary>
        /// Does the service transaction.
        /// </summary>
        /// <param name="serviceId">The service id.</param>
        /// <param name="moreToRead">The more to read.</param>
        /// <param name="dataStartPosition">The data start position.</param>
        /// <param name="requestData">The request data.</param>
        /// <returns>Transaction object</returns>
        protected Transaction DoServiceTransaction(byte serviceId, Transaction.MoreToReadDelegate moreToRead, int dataStartPosition, params byte[] requestData)
        {
            // This overload frames the request the same way as the one without a moreToRead
            // delegate: a 7-byte buffer, the counter at index 0, and up to six request bytes after
            // it, zero-padded.
            byte[] msgData = new byte[CCP_REQ_DATA_START_POS + 5]; // Assumes we are sending 6 bytes of data, old software does this.
            // The counter is incremented after it is read, so the first frame sent uses the
            // initial value and every call advances it by one, wrapping at 0xFF.
            msgData[CCP_REQ_CTR_POS - 1] = this._commandCounter++;

            if (requestData != null)
            {
                Array.Copy(requestData, 0, msgData, CCP_REQ_DATA_START_POS - 1, requestData.Length > 6 ? 6 : requestData.Length);
            }

            return base.DoServiceTransaction(serviceId, moreToRead, dataStartPosition, msgData);
        }

        /// <summary>
        /// Does the service transaction.
        /// </summary>
        /// <param name="serviceId">The service id.</param>
        /// <param name="dataStartPosition">The data start position.</param>
        /// <param name="requestData">The request data.</param>
        /// <returns>Transaction object</returns>
        protected Transaction DoServiceTransaction(byte serviceId, int dataStartPosition, params byte[] requestData)
        {
            // Builds a 7-byte buffer: the counter at index 0, then up to 6 request bytes from
            // index 1. The service id is passed separately to the base class, which presumably
            // puts it in front, giving CCP's 8-byte frame of command, counter and six data bytes.
            // Requests shorter than six bytes are zero-padded, and anything past six bytes is
            // dropped without notice.
            byte[] msgData = new byte[CCP_REQ_DATA_START_POS + 5]; // Assumes we are sending 6 bytes of data, old software does this.
            // CCP_REQ_CTR_POS - 1 is index 0 because the command byte is not in this buffer. The
            // counter is a byte, so it wraps from 0xFF to 0x00. It is shared with ProgramFast, so
            // every frame sent by this instance takes the next value.
            msgData[CCP_REQ_CTR_POS - 1] = this._commandCounter++;

            if (requestData != null)
            {
                // The copy starts at index 1 (CCP_REQ_DATA_START_POS - 1), which lines up with
                // CCP's data start once the base class puts the command byte in front. At most 6
                // bytes are copied, so a 7-byte request loses its last byte.
                Array.Copy(requestData, 0, msgData, CCP_REQ_DATA_START_POS - 1, requestData.Length > 6 ? 6 : requestData.Length);
            }

            return base.DoServiceTransaction(serviceId, dataStartPosition, msgData);
        }

        /// <summary>
        /// Does the service transaction.
        /// </summary>
        /// <param name="requestMsg">The request MSG.</param>
        /// <param name="moreToRead">The more to read.</param>
        /// <param name="dataStartPosition">The data start position.</param>
        /// <returns>Transaction object</returns>
        protected Transaction DoServiceTransaction(Message requestMsg, Transaction.MoreToReadDelegate moreToRead, int dataStartPosition)
        {
            // This overload takes a message that already has its command byte at index 0. It
            // builds a full 8-byte frame itself: the command, then the counter at CCP_REQ_CTR_POS,
            // then data from CCP_REQ_DATA_START_POS.
            byte[] data = new byte[CCP_REQ_DATA_START_POS + 6];
            data[0] = requestMsg.Data[0];
            // The counter is taken from the same field as in the other overloads, so frames sent
            // through different paths never reuse a value until it wraps.
            data[CCP_REQ_CTR_POS] = this._commandCounter++;
            // Copies what follows the command byte, capped at six bytes. A message holding only
            // the command byte copies zero bytes and leaves the data zeroed. An empty message
            // fails earlier, at the read of index 0.
            Array.Copy(requestMsg.Data, 1, data, CCP_REQ_DATA_START_POS, (requestMsg.Data.Length - 1) > 6 ? 6 : (requestMsg.Data.Length - 1));

            return base.DoServiceTransaction(new Message(data), moreToRead, dataStartPosition);
        }
        #endregion // Helper Methods
    }
}
