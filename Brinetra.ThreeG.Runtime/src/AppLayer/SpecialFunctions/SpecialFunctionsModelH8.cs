/*
 * Adapts the H8 scan-tool model singleton to ISpecialFunctionsModel and presents its EOBD and
 * special-function menus as one 3G menu list. CheckModelAvailable reads which menus the H8 model
 * offers and stores that as a FunctionAvailable value. That value then decides which H8 initialise
 * call runs, which lists RaiseModelStateChanged builds, and where a selected menu item is routed.
 * The two internal lists record which side each displayed item came from, and H8 fault-code and
 * freeze-frame results are turned into localised data tables and raised as feedback.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.Runtime.AppLayer.AppLayerBase;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework;

namespace Brinetra.ThreeG.Runtime.AppLayer.SpecialFunctions
{
    /// <summary>
    /// Holds the menu routing state; _functionAvailable is valid only after CheckModelAvailable has
    /// run.
    /// </summary>
    public class SpecialFunctionsModelH8 : AppLayerModelBaseH8, ISpecialFunctionsModel
    {
        private string _currentMenu = string.Empty;
        private FunctionAvailable _functionAvailable = FunctionAvailable.None;
        private bool _eobdAvailable;
        private bool _specFunctionsAvailable;
        private List<MenuItem3G> _eobdList = new List<MenuItem3G>();
        private List<MenuItem3G> _specialFunctionsList = new List<MenuItem3G>();

        /// <summary>
        /// Records which H8 menus are offered; Both means items are routed by checking which
        /// internal list contains them.
        /// </summary>
        public enum FunctionAvailable
        {
            EOBD,
            Special,
            None,
            Both
        }

        #region ISpecialFunctionsModel Members

        // Guided routines are 3G only (the composite model takes the 3G one); the scan tool has none.
        public IGuidedRoutineController GuidedRoutineController
        {
            get { return null; }
        }


        public bool CanStart
        {
            // Starting is allowed when either the EOBD side or the special-function side allows
            // it.
            get { return (H8Model.Instance.CanStartEOBD || H8Model.Instance.CanStartSpecialFunction); }
        }

        public bool CanNavigateBack
        {
            // Back navigation is allowed when either H8 side allows it.
            get { return (H8Model.Instance.SpecialFunctionCanNavigateBack || H8Model.Instance.EOBDCanNavigateBack); }
        }

        public string CurrentMenu
        {
            get { return _currentMenu; }
        }

        public void ReturnToMainMenu()
        {
            // Going back to the main menu re-runs the same H8 initialise choice that activation
            // uses.
            InitialiseH8ModelFunction();
        }

        public event EventHandler<ListReceivedEventArgs> ShowMainMenu;

        public event EventHandler<EventArgs> ShowEOBDFunctions;

        public void SpecialFunctionsMenuItemSelected(MenuItem3G menuItem)
        {
            // With both menus shown, an item found in neither list is ignored.
            if (_functionAvailable == FunctionAvailable.Both)
            {
                if (_eobdList.Contains(menuItem))
                {
                    EOBDMenuItemSelected(menuItem);
                }
                else if (_specialFunctionsList.Contains(menuItem))
                {
                    SpecialFunctionsItemSelected(menuItem);
                }
            }
            else if (_functionAvailable == FunctionAvailable.EOBD)
            {
                EOBDMenuItemSelected(menuItem);
            }
            else
            {
                SpecialFunctionsItemSelected(menuItem);
            }
        }

        #endregion

        #region Model base class methods

        /// <summary>
        /// Used to subscribe to the required events
        /// </summary>
        protected override void SubscribeToModelEvents()
        {
            // Handlers are added only when the flag reads false on entry, so repeated calls do not
            // attach them twice.
            if (!_subscribedToEvents)
            {
                H8Model.Instance._dtcListReceived += Instance__dtcListReceived;
                H8Model.Instance._freezeFrameReceived += Instance__freezeFrameReceived;
            }

            base.SubscribeToModelEvents();
        }

        /// <summary>
        /// Used to unsubscribe to the events registered during <see cref="SubscribeToModelEvents"/>
        /// </summary>
        protected override void UnsubscribeFromModelEvents()
        {
            // Handlers are removed only when the flag shows they were attached, and the base is
            // called afterwards.
            if (_subscribedToEvents)
            {
                H8Model.Instance._dtcListReceived -= Instance__dtcListReceived;
                H8Model.Instance._freezeFrameReceived -= Instance__freezeFrameReceived;
            }

            base.UnsubscribeFromModelEvents();
        }

        /// <summary>
        /// Reset all states within the model.
        /// </summary>
        /// <returns>Any error that occurs, otherwise null</returns>
        protected override Error Reset()
        {
            // The current menu and both route lists are cleared before the base resets its own
            // state.
            _currentMenu = string.Empty;
            ClearInternalLists();
            return base.Reset();
        }

        protected override void ActivateModel(bool activate)
        {
            // CheckModelAvailable refreshes _functionAvailable as a side effect, so initialisation
            // uses current values; when activate is false it is not called, and a reset is raised
            // instead.
            if (activate && CheckModelAvailable())
            {
                InitialiseH8ModelFunction();
            }
            else
            {
                RaiseModelReset();
            }
        }

        protected override bool CheckModelAvailable()
        {
            _eobdAvailable = H8Model.Instance.EOBDMenuAvailable;
            _specFunctionsAvailable = H8Model.Instance.SpecialFunctionMenuAvailable;

            // Maps the two flags to the enum: both true gives Both, one true gives EOBD or
            // Special, neither gives None.
            if (_eobdAvailable && _specFunctionsAvailable)
            {
                _functionAvailable = FunctionAvailable.Both;
            }
            else if (_eobdAvailable)
            {
                _functionAvailable = FunctionAvailable.EOBD;
            }
            else if (_specFunctionsAvailable)
            {
                _functionAvailable = FunctionAvailable.Special;
            }
            else
            {
                _functionAvailable = FunctionAvailable.None;
            }


            return _eobdAvailable || _specFunctionsAvailable;
        }

        protected override void RaiseModelStateChanged()
        {
            _currentMenu = string.Empty;
            List<MenuItem3G> menuItems = new List<MenuItem3G>();

            // The lists are rebuilt on every state change, so items from an earlier menu cannot
            // match a later selection.
            ClearInternalLists();

            // EOBD items are placed first and special-function items after them in the combined
            // menu shown to the user.
            if (_functionAvailable == FunctionAvailable.EOBD || _functionAvailable == FunctionAvailable.Both)
            {
                _eobdList.AddRange(ConvertOmiscanListToThreeGMenuItemList(H8Model.Instance.EOBDDataProviders));
                menuItems.AddRange(_eobdList);
            }

            if (_functionAvailable == FunctionAvailable.Special || _functionAvailable == FunctionAvailable.Both)
            {
                _specialFunctionsList.AddRange(
                    ConvertOmiscanListToThreeGMenuItemList(H8Model.Instance.SpecialFunctionProviders));
                menuItems.AddRange(_specialFunctionsList);
            }

            if (ShowMainMenu != null && menuItems != null)
            {
                ShowMainMenu(this, new ListReceivedEventArgs(menuItems));
            }

            base.RaiseModelStateChanged();
        }

        protected override void Instance__dialogRequested(object sender, EventArgs e)
        {
            // Only a data-table dialog named SYSTEM_READINESS_TESTS is changed; its second column
            // holds a readiness status word.
            if (H8Model.Instance.Dialog.Type == DialogType.DataTable &&
                H8Model.Instance.Dialog.Table.TableName == "SYSTEM_READINESS_TESTS")
            {
                foreach (DataRow row in H8Model.Instance.Dialog.Table.Rows)
                {
                    row.BeginEdit();

                    // The four known status words are replaced by localised text, and any other
                    // value is left as it is.
                    switch ((string)row[1])
                    {
                        case "NotSupported":
                            {
                                row[1] = LanguageManager.Instance.GetString("GENERIC_NOT_SUPPORTED");
                                break;
                            }

                        case "NotComplete":
                            {
                                row[1] = LanguageManager.Instance.GetString("GENERIC_NOT_COMPLETE");
                                break;
                            }

                        case "Disabled":
                            {
                                row[1] = LanguageManager.Instance.GetString("GENERIC_DISABLED");
                                break;
                            }

                        case "Complete":
                            {
                                row[1] = LanguageManager.Instance.GetString("GENERIC_COMPLETE");
                                break;
                            }
                    }

                    // AcceptChanges commits the edit so the row is no longer marked as modified
                    // before the base shows the dialog.
                    row.EndEdit();
                    row.AcceptChanges();
                }
            }

            // The base runs after the rewrite, so it receives the localised table.
            base.Instance__dialogRequested(sender, e);
        }
        #endregion

        #region Callbacks

        private void InitialiseH8ModelFunction()
        {
            // Only Special alone uses the special-function initialise call; EOBD, Both and None
            // all start EOBD.
            if (_functionAvailable == FunctionAvailable.Special)
            {
                H8Model.Instance.SpecialFuntionInitialise();
            }
            else
            {
                H8Model.Instance.EOBDInitialise();
            }
        }

        private void EOBDMenuItemSelected(MenuItem3G menuItem)
        {
            // The item's text becomes the current menu and is sent to the H8 model as the
            // selection key.
            _currentMenu = menuItem.ToString();
            H8Model.Instance.EOBDItemSelect(_currentMenu);
        }

        private void SpecialFunctionsItemSelected(MenuItem3G menuItem)
        {
            _currentMenu = menuItem.ToString();
            H8Model.Instance.SpecialFunctionsItemSelect(_currentMenu);
        }

        private void ClearInternalLists()
        {
            _eobdList.Clear();
            _specialFunctionsList.Clear();
        }

        private void Instance__dtcListReceived(object sender, OmiScanFaultCodesEventArgs e)
        {
            // Any open feedback is cancelled before the result is shown, and OK is the only
            // response offered.
            CancelFeedback();
            List<FeedbackEventResponse> responseList = new List<FeedbackEventResponse>();
            responseList.Add(new FeedbackEventResponse(FeedbackEventResponseType.OK, "GENERIC_OK"));

            // An empty fault list shows a message instead of an empty table.
            if (e.DTCList.Count > 0)
            {
                DataTable dt = new DataTable("FaultCodes");
                dt.Columns.Add(LanguageManager.Instance.GetString("FAULTCODE_DTCCODE"), System.Type.GetType("System.String"));
                dt.Columns.Add(LanguageManager.Instance.GetString("GENERIC_DESCRIPTION"), System.Type.GetType("System.String"));

                foreach (FaultType fault in e.DTCList)
                {
                    // One row per fault, showing only its first fault code next to its text.
                    dt.Rows.Add(new object[] { fault.FaultCodes[0], fault.FaultText });
                }

                RaiseFeedback(new FeedbackEventDataTable(FEEDBACKIDENT_H8GENERATED, responseList, dt));
            }
            else
            {
                RaiseFeedback(new FeedbackEventDataFlexiMsg(FEEDBACKIDENT_H8GENERATED, responseList, "#FAULTCODE_NOCODES"));
            }
        }

        void Instance__freezeFrameReceived(object sender, H8FreezeFrameEventArgs e)
        {
            CancelFeedback();
            List<FeedbackEventResponse> responseList = new List<FeedbackEventResponse>();
            responseList.Add(new FeedbackEventResponse(FeedbackEventResponseType.OK, "GENERIC_OK"));

            DataTable dt = new DataTable("FreezeFrameData");
            dt.Columns.Add(LanguageManager.Instance.GetString("GENERIC_DESCRIPTION"), System.Type.GetType("System.String"));
            dt.Columns.Add(LanguageManager.Instance.GetString("GENERIC_RESULT"), System.Type.GetType("System.String"));

            foreach (H8LiveDataItem item in e.LiveItems)
            {
                // Each reading is its value, a space, then its units; for example, value 90 and
                // units km/h give "90 km/h".
                dt.Rows.Add(new object[] { item.Title, item.Reading.Value + " " + item.Reading.Units });
            }

            // The table title is built from the first fault as "code : text".
            string titleDetails = e.DTCList[0].FaultCodes[0] + " : " + e.DTCList[0].FaultText;

            RaiseFeedback(new FeedbackEventDataTable(FEEDBACKIDENT_H8GENERATED, responseList, dt, titleDetails));
        }

        #endregion
    }
}
