/*
 * Holds one process-wide model for J2534 device selection and entitlement requests, reached
 * through a lazily created singleton. Device data is read from the J2534 registry information, and
 * the selected device's name, version and hive are kept as settable properties. Selection changes
 * are announced through an event that also triggers a configuration refresh. The entitlement,
 * configuration and feedback methods are virtual so a subclass can override them; here most of
 * them simply return null with no further work.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Legislation;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Registry;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Hub;

namespace Brinetra.ThreeG.Runtime.AppLayer.Legislation
{
    public class LegislationModel : AppLayerModelBase
    {
        public LegislationModel()
        {
        }
        private static LegislationModel instance = null;
        private static readonly object padlock = new object();

        /// <summary>
        /// The lock serializes creation and reads, so concurrent first callers all receive the same
        /// instance.
        /// </summary>
        public static LegislationModel Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new LegislationModel();
                    }
                    return instance;
                }
            }
        }
        /// <summary>
        /// No dictionary is held here; each access reads J2534Information.Devices.
        /// </summary>
        public IDictionary<string, J2534DeviceInformation> Devices { get { return J2534Information.Devices; } }
        public string SelectedDeviceName { get; set; }
        public string SelectedDeviceVersion { get; set; }
        public string SelectedDeviceHive { get; set; }

        public event EventHandler DeviceSelectionChanged;

        #region Hub access

        void _hubAccess__messagesUpdated(object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId id in e._data.Keys)
            {
                
            }
        }


        #endregion

        public virtual void HandleJ2534DeviceSelection()
        {

            // Only when at least one handler is attached is the event raised and the configuration
            // refreshed; with no subscribers the call does nothing at all.
            if (DeviceSelectionChanged != null)
            {
                DeviceSelectionChanged.Invoke(this, new EventArgs());
                // we need to re-do connection status
                Brinetra.ThreeG.Utilities.Configuration.ConfigurationSettings.RefreshConfig();
            }
        }

        /// <summary>
        /// Gets the entitlement of currently logged in user.
        /// </summary>
        /// <returns></returns>
        public virtual Error GetEntitlement(String username, string password, out EntitlementType entitlement)
        {
            entitlement = EntitlementType.UNKNOWN;
            return null;
        }
        /// <summary>
        /// Both overloads set entitlement to UNKNOWN and return null, meaning no error; the
        /// credential overload does not read its arguments.
        /// </summary>
        public virtual Error GetEntitlement(out EntitlementType entitlement)
        {
            entitlement = EntitlementType.UNKNOWN;
            return null;
        }

        public virtual Error ConfigureJ2534Device(J2534DeviceInformation device)
        {
            return null;
        }

        /// <summary>
        /// Configures the J2534 device ECU system.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns></returns>
        public virtual Error ConfigureJ2534Device(out string version)
        {
            // version is always empty here, and the returned Error is whatever ObtainECUSystem
            // gives for false.
            version = "";
            return this.ObtainECUSystem(false);
        }

        /// <summary>
        /// Registers the feedback.
        /// </summary>
        /// <param name="entitlement">The entitlement.</param>
        /// <param name="service">The service.</param>
        /// <param name="task">The task.</param>
        /// <param name="status">The status.</param>
        /// <param name="comment">The comment.</param>
        /// <returns></returns>
        public virtual Error RegisterFeedback(
            EntitlementType entitlement,
            FeedbackServiceType service,
            FeedbackTaskType task,
            FeedbackStatusType status, 
            string comment)
        {
            return null;
        }
    }
}
