using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.EOBD;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.EcuIdentification;
using Brinetra.ThreeG.Runtime.AppLayer.SystemTest;

namespace Brinetra.ThreeG.Runtime.AppLayer.EOBD
{
    /// <summary>
    /// Groups the EOBD mode requests and exposes the system test and ECU ident models it relies on;
    /// disposable like the other app layer models.
    /// </summary>
    public interface IEOBDModel : IAppLayerModelBase, IDisposable
    {
        /// <summary>
        /// Gets a reference to the system test model.
        /// </summary>
        ISystemTestModel ISystemTestModel { get; }

        /// <summary>
        /// Gets a reference to the ECU ident model.
        /// </summary>
        IEcuIdentificationModel IEcuIdentificationModel { get; }

        /// <summary>
        /// Gets a list of EOBD ECUs available from the current system.
        /// </summary>
        /// <param name="availableEOBDECUs">A list of ECU Mnemonics.</param>
        /// <returns>An Error object describing the status of the SAE request.</returns>
        /// <example>This example shows how to use the <c>GetAvailableECUs</c> method.
        /// <code>
        /// List&lt;ManufacturerMenu3G&gt; menu;
        /// List&lt;string&gt; ecuMnemonics;
        /// 
        /// eobdModel.GetManufacturers(out menu);
        /// eobdModel.SelectedManufacturer.Menu = menu[0];
        /// eobdmodel.GetAvailableECUs(out ecuMnemonics);
        /// </code>
        /// </example>
        Error GetAvailableECUs(out List<string> availableEOBDECUs);

        /// <summary>
        /// EOBD Mode 05 (O2 Sensor Monitoring Test Results) - Returns a list of all available O2 test sensors.
        /// </summary>
        /// <returns>An <c>Error</c> object describing the status of the SAE request.</returns>
        Error Mode05_ReadO2SensorMonitoringTestResults(ref Dictionary<int, string> availableO2Sensors);

        /// <summary>
        /// EOBD Mode 06 (Get All Monitoring Test Results) - Request all ECU monitoring test results.
        /// </summary>
        /// <returns>An <c>Error</c> object describing the status of the SAE request.</returns>
        Error Mode06_ReadAllMonitoringTestResults();

        /// <summary>
        /// EOBD Mode 08 (Get Supported On-Board System/Monitor) - Request a list of test IDs supported by on-board systems.
        /// </summary>
        /// <returns>An <c>Error</c> object describing the status of the SAE request.</returns>
        Error Mode08_GetSupportedOnBoardSystemTestorComponents(out Dictionary<int, List<EOBDItemID>> allMode08TIDs);

        /// <summary>
        /// EOBD Mode 08 (Request Control of On-Board System/Monitor) - Request control for an on-board component with a specified test ID.
        /// </summary>
        /// <param name="testId">Test ID of the control to request.</param>
        /// <returns>An <c>Error</c> object describing the status of the SAE request.</returns>
        Error Mode08_RequestControlofOnBoardSystemTestorComponent(byte testId);

        /// <summary>
        /// EOBD Mode 09 (Request Vehicle Information) - Request information about the vehicle.
        /// </summary>
        /// <returns>An <c>Error</c> object describing the status of the SAE request.</returns>
        Error Mode09_ReadVehicleInformation();
    }
}
