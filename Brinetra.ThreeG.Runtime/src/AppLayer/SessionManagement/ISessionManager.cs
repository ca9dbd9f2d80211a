using System;
using System.Collections.Generic;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Autodetect;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;

namespace Brinetra.ThreeG.Runtime.AppLayer.SessionManagement
{
    /// <summary>
    /// General Application Communications Management 
    /// </summary>
    public interface ISessionManager
    {
        /// <summary>
        /// Pings the VCD
        /// </summary>
        /// <returns>Returns an Error State if a Timeout occured</returns>
        Error PingVCD();        

        /// <summary>
        /// Obtains the ECU System associated to the specified Ecu ID
        /// </summary>
        /// <param name="ecuMnemonic">The mnemonic.</param>
        /// <param name="manufacturerId">ManufacturerID</param>
        /// <param name="error">Error Object, if Error is set to Invalid Argument then a NULL system is returned</param>
        /// <returns>If Successfull a new ECU System will be Returned, if not 'null' reference will be returned</returns>
        IEcuSystem ObtainECUSystem(string ecuMnemonic, Guid manufacturerId, out Error error);

        /// <summary>
        /// Obtains the ECU System for the specified ECU 
        /// </summary>
        /// <param name="manufacturerId">The Unique Identifier of the ECU Manufacturer</param>
        /// <param name="ecuId">The Unique Indentifier of the ECU being communicated with</param>
        /// <param name="error">Error State of Returned Com System.</param>
        /// <returns>If Successfull a new ECU System will be Returned, if not 'null' reference will be returned</returns>
        IEcuSystem ObtainECUSystem(Guid manufacturerId, Guid ecuId, out Error error);

        /// <summary>
        /// Obtains the ECU System for the specified ECU and specifies whether to open the connection or not
        /// </summary>
        /// <param name="manufacturerId">The Unique Identifier of the ECU Manufacturer</param>
        /// <param name="ecuId">The Unique Indentifier of the ECU being communicated with</param>
        /// <param name="connect">Connect to the VCI</param>
        /// <param name="error">Error State of Returned Com System.</param>
        /// <returns>If Successfull a new ECU System will be Returned, if not 'null' reference will be returned</returns>
        IEcuSystem ObtainECUSystem(Guid manufacturerId, Guid ecuId, bool connect, out Error error);

        /// <summary>
        /// Obtains the ECU System for the specified ECU 
        /// </summary>
        /// <param name="manufacturerId">The Unique Identifier of the ECU Manufacturer</param>
        /// <param name="ecuId">The Unique Indentifier of the ECU being communicated with</param>
        /// <param name="error">Error State of Returned Com System.</param>
        /// <param name="sendStopCommsOnEcuChange">Determines whether the tester prsent is sent when the current ECU system is superseded</param>
        /// <returns>If Successfull a new ECU System will be Returned, if not 'null' reference will be returned</returns>
        IEcuSystem ObtainECUSystem(Guid manufacturerId, Guid ecuId, out Error error,bool sendStopCommsOnEcuChange);

        /// <summary>
        /// Obtains the ECU System for the specified ECU and specifies whether to open the connection or not
        /// </summary>
        /// <param name="manufacturerId">The Unique Identifier of the ECU Manufacturer</param>
        /// <param name="ecuId">The Unique Indentifier of the ECU being communicated with</param>
        /// <param name="connect">Connect to the VCI</param>
        /// <param name="error">Error State of Returned Com System.</param>
        /// <param name="sendStopCommsOnEcuChange">Determines whether the tester prsent is sent when the current ECU system is superseded</param>
        /// <returns>If Successfull a new ECU System will be Returned, if not 'null' reference will be returned</returns>
        IEcuSystem ObtainECUSystem(Guid manufacturerId, Guid ecuId, bool connect, out Error error, bool sendStopCommsOnEcuChange);

        /// <summary>
        /// Obtains the ECU System for the specified ECU, specifically for Manual Comms.
        /// </summary>
        /// <param name="manufacturerId">The Unique Identifier of the ECU Manufacturer</param>
        /// <param name="ecuId">The Unique Indentifier of the ECU being communicated with</param>
        /// <param name="error">Error State of Returned Com System.</param>
        /// <returns>If Successfull a new ECU System will be Returned, if not 'null' reference will be returned</returns>
        IEcuSystem ObtainECUSystemMANUAL(Guid manufacturerId, Guid ecuId, out Error error);

        /// <summary>
        /// Obtains the initial ECU System which is utilised by Vehicle Autodetect process.
        /// </summary>
        /// <param name="wakeupStep">Wakeup Step containing the details of the current Service and physical layers.</param>
        /// <param name="error">Error State of Returned Com System.</param>
        /// <returns>If Successfull a new ECU System will be Returned, if not 'null' reference will be returned</returns>
        IEcuSystem ObtainAutodetectSystem(WakeupStep wakeupStep, out Error error);

        /// <summary>
        /// Obtains the ECU System from the Autodetect subsystem.
        /// </summary>
        /// <param name="manufacturerId">Manufacturer identifier to be used by the resulting system.</param>
        /// <param name="ecuId">ECU identifier for the new ECU.</param>
        /// <param name="error">Error State of Returned Com System.</param>
        /// <returns>If Successfull a new ECU System will be Returned, if not 'null' reference will be returned</returns>
        IEcuSystem ObtainECUSystemFromAutodetect(Guid manufacturerId, Guid ecuId, out Error error);

        /// <summary>
        /// Obtains a list of all of the current live systems.
        /// </summary>
        /// <param name="liveSystem">The live systems.</param>
        /// <returns>An Error object describing the current VCI state.</returns>
        Error ObtainLiveSystems(out List<IEcuSystem> liveSystem);

        /// <summary>
        /// Checks and close the running ecu system coms
        /// </summary>
        /// <returns></returns>
        Error CheckAndCloseAllComms();

        /// <summary>
        /// Checks and close the running ecu system coms
        /// </summary>
        /// <returns></returns>
        Error CheckAndCloseAllComms(bool sendStopComms);
        /// <summary>
        /// Evaluates the error returned by the ecu system comms and take appropriate action to close the comms
        /// </summary>
        /// <param name="ecuSystem"></param>
        /// <param name="error"></param>
        void EvaluateAndResetEcuSystemState(IEcuSystem ecuSystem, Error error);

        /// <summary>
        /// Allow to close all comms
        /// </summary>
        Error CloseAllComms();

        /// <summary>
        /// Creates a new IEcuSystem based on the parameters supplied
        /// </summary>
        /// <param name="manufacturerId"></param>
        /// <param name="ecuId"></param>
        /// <param name="ecuSystem"></param>
        /// <returns></returns>
        Error CreateEcu(Guid manufacturerId, Guid ecuId, out IEcuSystem ecuSystem);
        
        /// <summary>
        /// Device used for subsequent ECU system requests.
        /// </summary>
        AvailableDevices SelectedDevice { get; set; }
    }
}
