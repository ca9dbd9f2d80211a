using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    /// <summary>
    /// this class handles state changes on the h8 statemachine from actuator menu
    /// </summary>
    [SupportedOperations(H8Operations.ActuatorsInitialise)]
    class ActuatorState : H8StateBase, IH8State
    {
        /// <summary>
        /// The first list received after initialise is kept as the top-level actuator menu; later
        /// lists are compared against it by Id and position.
        /// </summary>
        private List<OmiScanListItem> _actuatorTests = new List<OmiScanListItem>();
        private bool _atTopLevelMenu;

        /// <summary>
        /// initializes a new instance of the <see cref="ActuatorState"/> class.
        /// </summary>
        /// <param name="h8Model">The h8 model.</param>
        /// <param name="session">The session.</param>
        /// <param name="state">The state.</param>
        public ActuatorState(H8Model h8Model, OmiScanSession session, H8StateBase state)
            : base(h8Model, session, state)
        {
            _omiScanList.Clear();
        }

        /// <summary>
        /// Gets a value indicating whether this instance can start actuators.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can start actuators; otherwise, <c>false</c>.
        /// </value>
        public override bool CanStartActuators
        {
            // Non-short-circuit & evaluates all three operands; all must be true, so an empty
            // cached menu blocks starting even when actuators are available.
            get { return _actuatorTests.Count > 0 & _actuatorsAvailable & _atTopLevelMenu; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can navigate back.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can navigate back; otherwise, <c>false</c>.
        /// </value>
        public override bool ActuatorsCanNavigateBack
        {
            // Back navigation is offered only below the top-level actuator menu.
            get { return !_atTopLevelMenu; }
        }

        protected override void ExitState()
        {
            
        }

        /// <summary>
        /// Performs the operation.
        /// used to pass in parameters for the operation.
        /// </summary>
        /// <param name="opp">The opp.</param>
        /// <param name="paramList">The param list.</param>
        public override void PerformOperation(H8Operations opp, params object[] paramList)
        {
            switch (opp)
            {
                case H8Operations.ActuatorsInitialise:
                    {
                        // Asks the tool for the actuator option of the ECU menu; the reply arrives
                        // later through OmiScanListComplete.
                        _omiScanSession.EcuMenuSelect(new ScanToolMenuId(Convert.ToInt32(H8_MENU_LEVELS.MENU_ECU),
                            Convert.ToInt32(H8_ECU_OPTIONS.ACT)));

                        // Clearing the cache makes the next non-ECU list become the new top-level
                        // reference.
                        _actuatorTests.Clear();
                        _atTopLevelMenu = true;
                        H8Model.Instance.SignalModelStateChanged();
                    }
                    break;
            }
        }

        /// <summary>
        /// OmiScanLists the complete.
        /// </summary>
        /// <param name="listType">Type of the list.</param>
        /// <param name="omiScanList">The omi scan list.</param>
        public override void OmiScanListComplete(OmiScanListType listType, List<OmiScanListItem> omiScanList)
        {
            // An ECU menu reply means the tool has left actuators, so the cached list is dropped
            // and the model is told to refresh.
            if (IsEcuMenu(omiScanList))
            {
                H8CurrentPosition = H8Position.AtEcuMenu;
                _omiScanList.Clear();
                H8ModelObject.SignalModelStateChanged();
            }
            else
            {
                H8CurrentPosition = H8Position.InActuators;
                // Empty cache means this is the first list since initialise, so it is stored as
                // the top-level menu.
                if (_actuatorTests.Count == 0)
                {
                    foreach (OmiScanListItem item in omiScanList)
                        _actuatorTests.Add(item);
                    _atTopLevelMenu = true;
                    base.OmiScanListComplete(listType, omiScanList);
                    return;
                }
                // A list matching the cached one in count and Id order is treated as a return to
                // the top level.
                if (IsTopLevelActuatorMenu(omiScanList))
                {
                    _atTopLevelMenu = true;
                }
                else
                    _atTopLevelMenu = false;
                base.OmiScanListComplete(listType, omiScanList);
            }
        }

        /// <summary>
        /// Determines whether [is top level actuator menu] [the specified omi scan list].
        /// </summary>
        /// <param name="omiScanList">The omi scan list.</param>
        /// <returns>
        /// 	<c>true</c> if [is top level actuator menu] [the specified omi scan list]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsTopLevelActuatorMenu(List<OmiScanListItem> omiScanList)
        {
            // Lists of different length can never match; for example 5 cached tests against a
            // 3-item submenu gives false at once.
            bool isTopLevel = _actuatorTests.Count == omiScanList.Count;
            if (isTopLevel)
            {
                // Ids are compared by position, so the same items in a different order count as a
                // different menu.
                for (int count = 0; count < _actuatorTests.Count; ++count)
                {
                    if (_actuatorTests[count].Id != omiScanList[count].Id)
                    {
                        isTopLevel = false;
                        break;
                    }
                }
            }
            return isTopLevel;
        }


        /// <summary>
        /// Menus up.
        /// </summary>
        public override void MenuUp()
        {
            base.MenuUp();
        }
    }
}
