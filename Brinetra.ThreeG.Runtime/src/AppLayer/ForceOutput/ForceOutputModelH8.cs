/*
 * Actuator model for the H8 scan tool path, where force output is reached through menus held by
 * the H8Model singleton rather than through a data list. Whether the actuator menu is available,
 * whether actuators may start and whether navigation can go back are all read from H8Model.
 * Activating the model initialises the actuator menus when they are available. A list selection
 * reaches the base only when actuators can start, and the selected item's text is kept as
 * CurrentMenu until Reset.
 */
using System;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Actuators;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Runtime.AppLayer;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler;
using H8Model = Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using System.Resources;
using Brinetra.ThreeG.Runtime.AppLayer.Actuator;

namespace Brinetra.ThreeG.Runtime.AppLayer.ForceOutput
{
    public class ForceOutputModelH8 : AppLayerModelBaseH8, IForceOutputModel
    {
        /// <summary>
        /// Text of the last accepted menu selection; empty after construction and after Reset.
        /// </summary>
        private string _currentMenu = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public ForceOutputModelH8()
        {

        }

        #region Public Variables

        public event EventHandler<AppLayerBase.ListReceivedEventArgs> ShowMainMenu;

        // Events News
        public event NewForceDataListEventHandler _newForceDataEvent;

        public event NewForceDataListEventHandler DataUpdated;

        public event EventHandler _newActuatorListEvent;

        public event EventHandler _updateUIState;

        public event EventHandler<ActuatorFeedbackEventArgs> _actuatorStateChange;

        #endregion

        #region Reset

        public ForceOutputMode CurrentForceOutputMode
        {
            // Menus drive forcing here, unlike the session mode of ForceOutputModel.
            get { return ForceOutputMode.MenuDialogMode; }
        }



        public bool CanStartForceOutput
        {
            // Read on each access, so the checks in ListItemSelected and HandleNewMenu follow
            // H8Model's current state.
            get { return H8Model.H8Model.Instance.CanStartActuators; }
        }



        public bool ForceOutputCanNavigateBack
        {
            get { return H8Model.H8Model.Instance.ActuatorsCanNavigateBack; }
        }

        public string CurrentMenu
        {
            get { return _currentMenu; }
        }


        protected override Error Reset()
        {
            _currentMenu = string.Empty;
            // The menu text is cleared before the base reset runs.
            return base.Reset();
        }

        protected override void ActivateModel(bool activate)
        {
            // Deactivation does nothing; activation initialises actuators only when the actuator
            // menu is available.
            if (activate)
            {
                if (CheckModelAvailable())
                {
                    H8Model.H8Model.Instance.ActuatorsInitialise();
                }
            }
        }

        protected override bool CheckModelAvailable()
        {
            return H8Model.H8Model.Instance.ActuatorMenuAvalible;
        }

        public override Error ListItemSelected(MenuItem3G menuItem)
        {
            Error error = null;

            // Selections made while actuators cannot start are ignored and return null without
            // reaching the base.
            if (CanStartForceOutput)
            {
                _currentMenu = menuItem.ToString();
                error = base.ListItemSelected(menuItem);
            }
            return error;
        }

        protected override void HandleNewMenu(List<string> omiscanList)
        {
            List<MenuItem3G> mainMenu = ConvertOmiscanListToThreeGMenuItemList(omiscanList);

            if (CanStartForceOutput)
            {
                // A menu arriving while actuators can start goes out only through ShowMainMenu, so
                // with no subscriber it is not shown at all.
                if (ShowMainMenu != null)
                    ShowMainMenu(this, new AppLayerBase.ListReceivedEventArgs(mainMenu));
            }
            // It is not the main actuator menu - show it like a normal menu
            else
            {
                RaiseListReceived(mainMenu);
            }
        }
        #endregion

        #region Force data sessions

        // The scan tool runs its force outputs from its own menus (MenuDialogMode), so this model
        // holds no force data list and the session calls of the list-driven model do nothing.

        public bool ForceRunning { get; set; }

        public ActuatorModelStateType ModelState { get; set; }

        public bool CanStartActuators
        {
            get { return CanStartForceOutput; }
        }

        public List<ForceDataItem> ReturnListofECUForceData()
        {
            // A new empty list on each call, so callers see no force items.
            return new List<ForceDataItem>();
        }

        public Error StartForceDataSession(List<ForceDataItem> dataItems, Dictionary<Guid, byte[]> updateValues)
        {
            return null;
        }

        public Error UpdateForceOutputValues(List<ForceDataItem> dataItems, Dictionary<Guid, byte[]> updateValues)
        {
            return null;
        }

        public Error PauseForceDataSession()
        {
            return null;
        }

        public Error ResumeForceDataSession()
        {
            return null;
        }

        public Error RestartLiveDataSession()
        {
            return null;
        }

        public Error StopForceDataSession()
        {
            // Only the flag is cleared; nothing is sent to H8Model.
            ForceRunning = false;
            return null;
        }
        #endregion

        #region Navigation

        public void ReturnToMainMenu()
        {
            // Going back to the main menu reinitialises the actuators through H8Model rather than
            // navigating within this model.
            H8Model.H8Model.Instance.ActuatorsInitialise();
        }
        #endregion
    }
}
