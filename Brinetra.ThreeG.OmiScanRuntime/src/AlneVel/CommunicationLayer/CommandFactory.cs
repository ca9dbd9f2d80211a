using System;
using System.Collections.Generic;
using System.Reflection;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    /// <summary>
    /// Command Factory implementation.  Used to convert response byte array into 
    /// appropriate STCxx message class.
    /// </summary>
    public static class CommandFactory
    {
        private const int _CommandIdx = 0;
        private const int _SubCommandIdx = 1;

        /// <summary>
        /// Parses Messages to determine correct subclass to instantiate.
        /// </summary>
        /// <param name="messageBytes">Response byte array</param>
        /// <returns>New STCxx Command Object</returns>
        public static IScanToolCommand Build(List<byte> messageBytes)
        {
            // Byte 0 selects the command class and byte 1 the sub-command. Fewer than two bytes
            // throws ArgumentOutOfRangeException here, before any parsing happens.
            return CreateScanToolCommand(ParseCommand(messageBytes[_CommandIdx], messageBytes[_SubCommandIdx]));
        }

        /// <summary>
        /// Creates the appropriate sub-class type and returns the instance
        /// </summary>
        /// <param name="cmd">ScanToolSubCommand parsed from byte</param>
        /// <returns>the instatiated type</returns>
        static IScanToolCommand CreateScanToolCommand(ScanToolSubCommand cmd)
        {
            IScanToolCommand ret;
            try
            {
                switch (cmd)
                {

                    case ScanToolSubCommand.CommonCodeVersion:
                        ret = new STCCommonCodeVersion();
                        break;
                    
                    case ScanToolSubCommand.FaultDataBlock:
                        ret = new STCFaultDataBlock();
                        break;
                    
                    case ScanToolSubCommand.IconRequest:
                        ret = new STCIconRequest();
                        break;
                    
                    case ScanToolSubCommand.IicGetKey:
                        ret = new STCIicGetKey();
                        break;
                    
                    case ScanToolSubCommand.InitSerialComms:
                        ret = new STCInitSerialComms();
                        break;
                    
                    case ScanToolSubCommand.LiveData:
                          ret = new STCLiveData();
                          break;
                    
                    case ScanToolSubCommand.LiveDataItem:
                          ret = new STCLiveDataItem();
                          break;
                    
                    case ScanToolSubCommand.LookUpDtc:
                          ret = new STCLookUpDtc();
                          break;

                    case ScanToolSubCommand.SellatixMessageBox:
                        ret = new STCSellatixMessageBox();
                        break;

                    case ScanToolSubCommand.ReadFlashBank:
                        ret = new STCReadFlashBank();
                        break;

                    case ScanToolSubCommand.ReadRFIBLocation:
                        ret = new STCReadRFIBLocation();
                        break;

                    case ScanToolSubCommand.SerialNumber:
                        ret = new STCSerialNumber();
                        break;
                    
                    case ScanToolSubCommand.SoftwareVersionData:
                        ret = new STCSoftwareVersionData();
                        break;

                    case ScanToolSubCommand.StationId:
                        ret = new STCStationId();
                        break;
                    
                    case ScanToolSubCommand.WholeMenu:
                        ret = new STCWholeMenu();
                        break;


                    default:
                        // Reflection lookup by name, so renaming an enum member or an STC class
                        // silently changes which type is built here.
                        ret = Assembly.GetExecutingAssembly().CreateInstance("Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.STC" + cmd.ToString()) as IScanToolCommand;
                        break;
                }

                // A null here means no STC class matched the name, or the matched class does not
                // implement IScanToolCommand.
                if (ret == null) // types not defined in Scan runtime
                {
                    // Only the public instance constructor of STCBase that takes a
                    // ScanToolSubCommand is used, so STCBase must keep that signature.
                    ret = Assembly.GetExecutingAssembly().CreateInstance("Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.STCBase", false, BindingFlags.Instance | BindingFlags.Public, null, new object[] { cmd }, null, null) as IScanToolCommand;
                }
            }
            catch (Exception ex)
            {
                // Wraps any construction failure, including exceptions thrown by a constructor, so
                // callers only have to catch ArgumentException.
                throw new ArgumentException("Unable to create Scan Tool Command instance for STC" + cmd.ToString(), ex);
            }
            return ret;
        }

        /// <summary>
        /// Calls internal parse routines to transform Command & SubCommandbytes to ScanToolCommand
        /// & ScanToolSubCommand respectively.
        /// </summary>
        /// <param name="commandByte">Command byte</param>
        /// <param name="subCommandByte">SubCommand byte</param>
        /// <returns>ScanToolSubCommand</returns>
        static ScanToolSubCommand ParseCommand(byte commandByte, byte subCommandByte)
        {
            ScanToolCommand cmd = CMDByte2ScanToolCommand(commandByte);
            ScanToolSubCommand subCmd = cmd != ScanToolCommand.Invalid
                ? ParseEnum(subCommandByte, ScanToolSubCommand.Invalid)
                : ScanToolSubCommand.Invalid;
            subCmd = CommandPairIsValid(cmd, subCmd) ? subCmd : ScanToolSubCommand.Invalid;
            return subCmd;
        }

        /// <summary>
        /// Takes the first byte of the response and determines where it is a request or response.
        /// </summary>
        /// <param name="commandByte">Command Byte (Response)</param>
        /// <returns>commandByte returned as an enum type.</returns>
        static ScanToolCommand CMDByte2ScanToolCommand(byte commandByte)
        {
            ScanToolCommand ret;
            switch (commandByte)
            {
                case (byte)ScanToolCommand.Command: //Command
                    ret = ScanToolCommand.Command;
                    break;
                case (byte)ScanToolCommand.Response: //Response
                    ret = ScanToolCommand.Response;
                    break;
                case (byte)ScanToolCommand.Other: //Log message
                    ret = ScanToolCommand.Other;
                    break;
                default:
                    ret = ScanToolCommand.Invalid;
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Generic helper method to convert a response byte to appropriate enum type.
        /// </summary>
        /// <typeparam name="T">The type to parse the variable into</typeparam>
        /// <param name="commandByte">the command byte</param>
        /// <param name="invalidValue">the value to return if parse was unsuccessful</param>
        static T ParseEnum<T>(byte commandByte, T invalidValue)
        {
            T returnValue = invalidValue;
            try
            {
                var value = Enum.Parse(typeof(T), commandByte.ToString());
                returnValue = Enum.IsDefined(typeof(T), value) ? (T) value : invalidValue;
            }
            catch
            {
                returnValue = invalidValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Performs validation on Command and Subcommand.
        /// </summary>
        /// <param name="cmd">Command verb</param>
        /// <param name="subCmd">SubCommand verb</param>
        /// <returns>True if pair value is valid - else false</returns>
        static bool CommandPairIsValid(ScanToolCommand cmd, ScanToolSubCommand subCmd)
        {
            var valid = true;
            if (subCmd == ScanToolSubCommand.Invalid &&
                cmd != ScanToolCommand.Other)
            {
                valid = false;
            }
            else if (cmd == ScanToolCommand.Other
                     && subCmd != ScanToolSubCommand.Invalid)
            {
                valid = false;
            }
            return valid;
        }

    }  //End CommandFactory Class

}  //End Brinetra.ThreeG.AlneVel.CommunicationLayer
