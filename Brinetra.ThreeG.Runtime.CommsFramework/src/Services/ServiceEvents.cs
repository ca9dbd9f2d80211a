using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services
{
    /// <summary>
    /// Live data items read anew.
    /// </summary>
    public class LiveDataUpdateEventArgs : EventArgs
    {
        public LiveDataUpdateEventArgs(List<LiveDataItem> dataItems)
        {
            DataItems = dataItems;
            ValidData = dataItems != null && dataItems.Exists(item => item.DataValid);
        }

        public List<LiveDataItem> DataItems { get; private set; }

        /// <summary>
        /// Whether any item was read.
        /// </summary>
        public bool ValidData { get; private set; }
    }

    /// <summary>
    /// Forced outputs whose state changed.
    /// </summary>
    public class ForceUpdateEventArgs : EventArgs
    {
        public ForceUpdateEventArgs(List<ForceDataItem> dataItems)
        {
            DataItems = dataItems;
        }

        public List<ForceDataItem> DataItems { get; private set; }
    }

    /// <summary>
    /// Identification items read from an ECU.
    /// </summary>
    public class EcuIdentUpdateEventArgs : EventArgs
    {
        public EcuIdentUpdateEventArgs(List<EcuIdentItem> dataItems, string ecu)
        {
            DataItems = dataItems;
            Ecu = ecu;
        }

        public List<EcuIdentItem> DataItems { get; private set; }

        /// <summary>
        /// The mnemonic of the ECU the items came from.
        /// </summary>
        public string Ecu { get; private set; }
    }

    public delegate void LiveDataUpdateEventHandler(object obj, LiveDataUpdateEventArgs e);

    public delegate void ForceUpdateEventHandler(object obj, ForceUpdateEventArgs e);
}
