using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.AppLayer.SystemTest
{
    /// <summary>
    /// SystemTest Model Definition
    /// </summary>
    public interface ISystemTestModel : IAppLayerModelBase, IDisposable
    {
        /// <summary>
        /// Event notification that the model's test memory has been updated.
        /// </summary>
        event SystemTestModel.NewSystemTestListEventHandler _newSystemTestListEvent;

        /// <summary>
        /// Obtains result of the specified test item.
        /// </summary>
        /// <param name="sensorId">The specified sensor</param>
        /// <param name="testItem">The specified test items</param>
        /// <param name="status">Whether the communication has processed the request</param>
        /// <returns></returns>
        Error ReadO2SensorTestResults(byte sensorId, TestItem testItem, ref bool status);

        /// <summary>
        /// Obtains all pids supported by the specified sensor.
        /// </summary>
        /// <param name="sensor">The specified sensor</param>
        /// <param name="availableO2Tests">All supported PIDS for the specified sensor</param>
        /// <returns></returns>
        Error ObtainSupportedO2SensorTestItems(byte sensor, ref Dictionary<int, TestItem> availableO2Tests);

        /// <summary>
        /// Reads the test results for the given test.
        /// </summary>
        /// <param name="testItem">The specified test item</param>
        /// <param name="status">Whether the communication has processed the request</param>
        /// <returns></returns>
        Error ReadTestResults(TestItem testItem, ref bool status);
    }

}
