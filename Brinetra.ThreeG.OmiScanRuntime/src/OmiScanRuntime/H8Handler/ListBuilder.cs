using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using System.Data;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// This is a single shared instance. It collects menu, ECU and list items from the tool into
    /// lists and hands each finished list to the callbacks.
    /// </summary>
    class ListBuilder : ICommunications, IScanMSGBuilder
    {
        private ListCompleteDelegate _listCompleteCallBack;
        private DialogCallBackDelegate _dialogCompleteCallBack;

        private ScanToolComms _scanTool;

        private List<OmiScanListItem> _vehicleSelectionList;
        private List<OmiScanListItem> _ecuList;
        private List<OmiScanListItem> _itemList;
        private bool _vehicleSelectionListComplete;

        private static readonly ListBuilder _instance;

        static ListBuilder()
        {
            _instance = new ListBuilder();
        }

        /// <summary>
        /// the dictionary of titles for the 
        /// different diagnostic lists
        /// </summary>
        private Dictionary<ListIds, string> _listTitles = new Dictionary<ListIds, string>();

        private ListBuilder()
        {
            _vehicleSelectionList = new List<OmiScanListItem>();
            _ecuList = new List<OmiScanListItem>();
            _itemList = new List<OmiScanListItem>();

            InitiliseListTitleDictionary();
        }

        public static ListBuilder Instance
        {
            get
            {
                return ListBuilder._instance;
            }
        }

        public void Reset()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Subscribe(ScanToolComms scanTool)
        {
            this._scanTool = scanTool;
            this._scanTool._scanToolCommandReceived += new ScanToolComms.ScanToolCommandReceived(this._scanTool__scanToolCommandReceived);
        }

        public void Unsubscribe()
        {
            if (this._scanTool != null) this._scanTool._scanToolCommandReceived -= new ScanToolComms.ScanToolCommandReceived(this._scanTool__scanToolCommandReceived);
        }

        public void StreamingPlayback(bool bPlayingBackStream)
        {

        }

        public void SetCallBack(ListCompleteDelegate listCompleteDelegate, DialogCallBackDelegate dialogCompleteCallBack)
        {
            _listCompleteCallBack = listCompleteDelegate;
            _dialogCompleteCallBack = dialogCompleteCallBack;
        }

        /// <summary>
        /// This is the method for constructing the various menu like structures that the
        /// widget user will interact with such as the vehicle menu
        /// </summary>
        /// <returns>
        /// True      -> Final Selection
        /// False     -> Awaiting Selection
        /// </returns>
        private bool BuildMenu(ScanToolMenuItem menuItem)
        {
            // Check for start of new list
            if (menuItem.MenuText != string.Empty)
            {
                //Check if a list was already complete 
                if (menuItem.MenuIndexNumber == 0)
                {
                    // A menu index of 0 starts a new menu. Later items are added to the current
                    // menu.
                    _vehicleSelectionList.Clear();
                }
                _vehicleSelectionList.Add(new OmiScanListItem(OmiScanListType.Menu, menuItem.MenuText, menuItem));
            }
            // Check if the GUI received end of list message from the sniffer
            else
            {
                // Strip away unnessary memory used by the list
                _vehicleSelectionList.TrimExcess();
                // An item with empty menu text ends the menu. The caller holds the menu back and
                // sends it only on the next Idle message.
                return true;
            }
            return false;
        }

        /// <summary>
        /// This is the method for constructing the various menu like structures that the
        /// widget user will interact with such as the ECU menu
        /// </summary>
        /// <returns>
        /// True      -> Final Selection
        /// False     -> Awaiting Selection
        /// </returns>
        private bool BuildEcuMenu(EcuItem ecuItem)
        {

            // Check for start of new ECU List
            if (ecuItem.Id != String.Empty)
            {
                // ECU indexes start at 1 here, while menu indexes start at 0.
                if (ecuItem.Index == 1)
                {
                    _ecuList.Clear();
                }
                // Add the Ecu Item to list
                _ecuList.Add(new OmiScanListItem(OmiScanListType.ECUList, ecuItem.Id, ecuItem));
            }
            // Check if the GUI received the last Ecu List Item from the sniffer
            else if (_listCompleteCallBack != null)
            {
                // Strip away unnessary memory used by the list
                _ecuList.TrimExcess();
                // The end of an ECU list is reported only when a list callback is set. Without
                // one, the end marker is treated as an ordinary pending item.
                return true;
            }
            return false;
        }

        /// <summary>
        /// This is the method for constructing the various list structures that the
        /// widget user will interact with
        /// </summary>
        /// <returns>
        /// True      -> Final Selection
        /// False     -> Awaiting Selection
        /// </returns>
        private bool BuildList(ListItem listItem)
        {

            // Check if the GUI received the end of list item from the sniffer
            if (listItem.Index == 0)
            {
                // Strip away unnessary memory used by the list
                _itemList.TrimExcess();
                // Index 0 marks the end of the list. It is checked before the clear below, so the
                // end marker is never added to the list.
                return true;
            }

            if (listItem.Index == 1)
            {
                _itemList.Clear();
            }

            // Add the item to list
            OmiScanListItem scanItem = new OmiScanListItem(OmiScanListType.List, listItem.Text, listItem);
            scanItem.Title = GetListTitle((ListIds)listItem.ListId);
            _itemList.Add(scanItem);

            return false;
        }

        private void FowardList()
        {
            //Display the completed List as a Result table type
            if (_itemList == null)
            {
                throw new Exception("Attempted operation on null list object");
            }
            // The first item decides whether the whole list is shown as a result table or a
            // selection list. An empty list is passed on as a selection list.
            if (_itemList.Count == 0)
            {
                _listCompleteCallBack(OmiScanListType.List, _itemList);
                return;
            }
            ListItem CompleteListItem = _itemList[0].Value as ListItem;
            if (Enum.IsDefined(typeof(ResultListIds), CompleteListItem.ListId))
            {
                DataTable ItemListAsTable = new DataTable();
                List<OmiScanButton> DataTableButtons = new List<OmiScanButton>();
                // The table has one column, named after the first item's title, with one row for
                // each item's text.
                ItemListAsTable.Columns.Add(_itemList[0].Title, typeof(string));
                foreach (OmiScanListItem scanListItem in _itemList)
                {
                    ListItem Item = scanListItem.Value as ListItem;
                    ItemListAsTable.Rows.Add(Item.Text);
                }
                // The result table only offers an Ok button, which sends GOBACK to the tool.
                DataTableButtons.Add(new OmiScanButton(ButtonType.Ok, ScanToolKeys.GOBACK));
                _dialogCompleteCallBack(new OmiScanDialog(DialogType.DataTable, ItemListAsTable, DataTableButtons));
            }
            // Display the completed list as a List
            else
            {
                _listCompleteCallBack(OmiScanListType.List, _itemList);
            }
        }

        /// <summary>
        /// populate the titles into the dictionary
        /// </summary>
        private void InitiliseListTitleDictionary()
        {
            _listTitles.Clear();

            _listTitles.Add(ListIds.SELLATIXListNone, string.Empty);
            _listTitles.Add(ListIds.SELLATIXListBosch57ABS, string.Empty);
            _listTitles.Add(ListIds.SELLATIXListECMDATA, Phrases.ECMData);
            _listTitles.Add(ListIds.SELLATIXListEOBD02TEST, Phrases.O2SensorTests);
            _listTitles.Add(ListIds.SELLATIXListEOBDECUIDS, Phrases.ECUIDs);
            _listTitles.Add(ListIds.SELLATIXListFreezeFrameDTC, Phrases.FreezeFrameDtc);
            _listTitles.Add(ListIds.SELLATIXListEOBDM6MONGRP, Phrases.SelectMonitorGroup);
            _listTitles.Add(ListIds.SELLATIXListEOBDM6MONITOR, Phrases.SelectMonitor);
            _listTitles.Add(ListIds.SELLATIXListEOBDM6TEST, Phrases.SelectTest);
            _listTitles.Add(ListIds.SELLATIXListEOBDNONCONT, Phrases.NonContinuousTests);
            _listTitles.Add(ListIds.SELLATIXListEOBDO2RESULT, Phrases.O2SensorResults);
            _listTitles.Add(ListIds.SELLATIXListEOBDPERFORMANCE, Phrases.PerformanceData);
            _listTitles.Add(ListIds.SELLATIXListEOBDSYSTCONTROL, Phrases.ActuatorSystemControlTests);
            _listTitles.Add(ListIds.SELLATIXListEOBDVEHICLE, Phrases.VehicleMakeMenu);
            _listTitles.Add(ListIds.SELLATIXListM2JCoils, string.Empty);
            _listTitles.Add(ListIds.SELLATIXListM2JInjectors, string.Empty);
            _listTitles.Add(ListIds.SELLATIXListPSAECUIDENTDATA, Phrases.ECMData);
            _listTitles.Add(ListIds.SELLATIXListPSASELECTECU, Phrases.ECUIDs);
            _listTitles.Add(ListIds.SELLATIXResultsListEOBDPerformance, Phrases.PerformanceTracking);
        }

        private string GetListTitle(ListIds listId)
        {
            string title;
            // otherwise, return the Enum as a string with a starting # indicator
            if (!_listTitles.TryGetValue(listId, out title))
            {
                if (Enum.IsDefined(typeof(ListIds), listId))
                {
                    // Ids that have no title here but are defined in the enum get their enum name
                    // with a # in front. Undefined ids give null.
                    title = "#" + Enum.GetName(typeof(ListIds), listId);
                }
            }
            return title;
        }

        /// <summary>
        /// This the handler for the listitem event thrown by the scantool comms
        /// layer.
        /// </summary>
        private void _scanTool__scanToolCommandReceived(object obj, STCReceivedEventArgs e)
        {
            switch (e.Command.Command)
            {
                case ScanToolSubCommand.WholeMenu:
                    // The result is saved rather than sent, because the menu goes out on the next
                    // Idle message.
                    _vehicleSelectionListComplete = BuildMenu(e.Command.Payload as ScanToolMenuItem);
                    break;
                case ScanToolSubCommand.SendEcuMessage:
                    if (BuildEcuMenu(e.Command.Payload as EcuItem) == true)
                    {
                        // SEND THE MESSAGE CONTAINING THE CHOICE
                        _listCompleteCallBack(OmiScanListType.ECUList, _ecuList);
                    }
                    break;
                case ScanToolSubCommand.SendListItemMessage:
                    if (BuildList(e.Command.Payload as ListItem) == true)
                    {
                        FowardList();
                    }
                    break;
                case ScanToolSubCommand.Idle:
                    if (_vehicleSelectionListComplete)
                    {
                        // The flag is cleared first, so each finished menu is sent only once even
                        // if more Idle messages follow.
                        _vehicleSelectionListComplete = false;
                        if (this._listCompleteCallBack != null)
                        {
                            // Strip away unnessary memory used by the list
                            _vehicleSelectionList.TrimExcess();
                            _listCompleteCallBack(OmiScanListType.Menu, this._vehicleSelectionList);
                        }
                    }
                    break;
            }
        }
    }
}
