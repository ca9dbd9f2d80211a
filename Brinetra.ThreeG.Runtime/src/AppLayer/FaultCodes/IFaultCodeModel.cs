using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;

namespace Brinetra.ThreeG.Runtime.AppLayer.FaultCodes
{
    /// <summary>
    /// Defines the fault code model.
    /// </summary>
    public interface IFaultCodeModel : IAppLayerModelBase, IDisposable
    {
        /// <summary>
        /// Occurs when a Fault Code Item is Received.
        /// </summary>
        event EventHandler<FaultCodeEventsArgs> FaultsReceivedEvent;

        /// <summary>
        /// Occurs when all ECU Fault Code Items are received.
        /// </summary>
        event FaultCodesAllEventHandler FaultAllEvent;

        /// <summary>
        /// Occurs when an ECU's Fault Codes are cleared.
        /// </summary>
        event FaultCodeClearEventHandler FaultClearEvent;

        /// <summary>
        /// Occurs when an ECU's Fault Codes are read.
        /// </summary>
        event FaultCodeReadEventHandler FaultReadEvent;

        /// <summary>
        /// Occurs when an ecu is selected.
        /// </summary>
        event EventHandler<EventArgs> EcuSelected;

        /// <summary>
        /// Gets a value indicating whether the fault codes can be cleared.
        /// </summary>
        bool CanClearFaults { get; }

        /// <summary>
        /// Gets a value indicating whether the fault code session can be ended.
        /// </summary>
        bool CanEndReadFaults { get; }

        /// <summary>
        /// Gets a value indicating whether the fault codes can be read.
        /// </summary>
        bool CanReadFaults { get; }

        /// <summary>
        /// Clears all available Faults form the available Ecus
        /// </summary>
        /// <param name="ecuMnemonics"></param>
        /// <param name="faultCountList"></param>
        /// <returns></returns>
        Error ClearAllFaults(string[] ecuMnemonics, out Dictionary<string, int> faultCountList);

        /// <summary>
        /// Clears the Faults from the CurrentEcu
        /// </summary>
        /// <returns></returns>
        Error ClearFaults();

        /// <summary>
        /// Clears the faults from the selected ECU.
        /// </summary>
        /// <param name="ecuMnemonic">The ECU mnemonic.</param>
        /// <param name="faultCount">The fault count.</param>
        /// <returns>The error associated with the operation.</returns>
        Error ClearFaults(string ecuMnemonic, out int faultCount);

        /// <summary>
        /// Ends the fault session.
        /// </summary>
        /// <returns>The error associated with the operation.</returns>
        Error EndReadFaults();

        /// <summary>
        /// The fault codes for the current ECU.
        /// </summary>
        Fault[] Faults { get; set; }

        /// <summary>
        /// Should fault info be loaded?
        /// </summary>
        bool LoadFaultInfo { get; set; }

        /// <summary>
        /// Read the DTCs after clearing
        /// </summary>
        bool ReadAfterClear { get; set; }

        /// <summary>
        /// Read faults from all the available emcu
        /// </summary>
        /// <param name="ecuMnemonics"></param>
        /// <param name="faultList"></param>
        /// <returns></returns>
        Error ReadAllFaults(string[] ecuMnemonics, out Dictionary<string, Fault[]> faultList);

        /// <summary>
        /// The interval during which the fault codes should be read and indicators updated (s).
        /// </summary>
        int ReadFaultInterval { get; set; }

        /// <summary>
        /// Reads the faults on the current ECU.
        /// </summary>
        /// <param name="faultParams">Optional parameter - clear the DTCs after reading.</param>
        /// <returns>The error associated with the operation.</returns>
        Error ReadFaults(params object[] faultParams);

        /// <summary>
        /// Determines which fault codes are rendered.
        /// </summary>
        RenderFaults RenderFaultsConfiguration { get; set; }

        /// <summary>
        /// Starts the fault session.
        /// </summary>
        /// <returns>The error associated with the operation.</returns>
        Error StartReadFaults();

        /// <summary>
        /// Gets a reference to the Fault with the specified code.
        /// </summary>
        Fault this[int Code] { get; }
    }

    /// <summary>
    /// Enumeration RenderFaults
    /// </summary>
    public enum RenderFaults
    {
        /// <summary>
        /// Render all faults.
        /// </summary>
        RenderAllFaults,
        /// <summary>
        /// Render known faults only.
        /// </summary>
        RenderKnownFaultsOnly,
        /// <summary>
        /// Decoder defined.
        /// </summary>
        DecoderDefined
    }
}
