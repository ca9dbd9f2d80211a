/*
 * Collects fault-code data blocks and their matching status blocks for four DTC kinds (fault code,
 * pending, freeze frame, active/previous) and merges them into one flat list of display items.
 * Each kind owns one DTCContainer, held both in a dictionary keyed by OmiScanDTCType and in a
 * named field. AddData and AddStatus route an incoming FaultDataBlock to the container for its
 * DTCType, and a freeze-frame data block first wipes every container and the info list.
 * SyncDataAndStatus drops any status whose fault count differs from its data, which keeps the
 * index-by-index pairing in OmiScanDTCList within range.
 */
using System;
using System.Collections.Generic;

using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    internal class DTCListBuilder
    {
        /// <summary>
        /// These four fields point at the same instances the dictionary holds, so HasData can test
        /// them directly and sees every change made through the dictionary.
        /// </summary>
        DTCContainer Faults;
        DTCContainer Pending;
        DTCContainer Freeze;
        DTCContainer ActivePrevious;
        /// <summary>
        /// Both flags start true, so DataStatusComplete reads true until one of them is set false.
        /// </summary>
        Boolean _DataComplete = true;
        Boolean _StatusComplete = true;


        /// <summary>
        /// The Add, Clear and data methods use the indexer, which throws KeyNotFoundException for a
        /// DTCType that the constructor did not add.
        /// </summary>
        Dictionary<OmiScanDTCType, DTCContainer> _DTCContainers = new Dictionary<OmiScanDTCType, DTCContainer>();

        /// <summary>
        /// DTCInfo entries are kept apart from the containers; InfoAdd fills this list, and Clear
        /// and ClearInfo empty it.
        /// </summary>
        List<DTCInfo> _DTCInfoList = new List<DTCInfo>();

        public DTCListBuilder()
        {
            // The assignment inside Add stores one new container in both the field and the
            // dictionary.
            _DTCContainers.Add(OmiScanDTCType.DTC_FaultCode, Faults = new DTCContainer());
            _DTCContainers.Add(OmiScanDTCType.DTC_Pending, Pending = new DTCContainer());
            _DTCContainers.Add(OmiScanDTCType.DTC_FreezeFrame, Freeze = new DTCContainer());
            _DTCContainers.Add(OmiScanDTCType.DTC_ActivePrevious, ActivePrevious = new DTCContainer());
        }

        /// <summary>
        /// Resets the data, status and ECU number of every container and empties the info list; the
        /// completion flags are left as they are.
        /// </summary>
        public void Clear()
        {
            foreach (DTCContainer container in _DTCContainers.Values)
            {
                container.Clear();
            }

            _DTCInfoList.Clear();
        }

        public void AddData(FaultDataBlock FaultData)
        {
            // Freeze-frame data starts a new set: fault, pending and active/previous data stored
            // earlier is discarded, along with the info list, before this block is stored.
            if (FaultData.DTCType == OmiScanDTCType.DTC_FreezeFrame)
            {
                Clear();
            }

            DTCContainer container = _DTCContainers[FaultData.DTCType];

            if (container != null)
            {
                // A later block of the same type replaces the earlier one, and its ECU number
                // becomes the one OmiScanDTCList reports.
                container.Data = FaultData;
                container.ECUNumber = FaultData.EcuNumber;
            }
        }

        public void AddStatus(FaultDataBlock FaultData)
        {
            var container = _DTCContainers[FaultData.DTCType];
            if (container != null)
            {
                // Status is stored without touching the ECU number; it is paired with the data
                // only when the list is built.
                container.Status = FaultData;
            }
        }

        public void InfoAdd(DTCInfo DTCInf)
        {
            _DTCInfoList.Add(DTCInf);
        }

        /// <summary>
        /// Returns the live list, not a copy, so later InfoAdd, Clear or ClearInfo calls change
        /// what the caller holds.
        /// </summary>
        public List<DTCInfo> InfoListGet()
        {
            return _DTCInfoList;
        }

        public void ClearData(FaultDataBlock FaultData)
        {
            var container = _DTCContainers[FaultData.DTCType];
            if (container != null)
            {
                container.Data = null;
            }
        }

        public void ClearStatus(FaultDataBlock FaultData)
        {
            var container = _DTCContainers[FaultData.DTCType];
            if (container != null)
            {
                container.Status = null;
            }
        }

        public void ClearInfo()
        {
            _DTCInfoList.Clear();
        }

        /// <summary>
        /// True when any of the four containers holds data; status alone does not count.
        /// </summary>
        public Boolean HasData
        {
            get
            {
                return Faults.Data != null || Pending.Data != null || Freeze.Data != null || ActivePrevious.Data != null;
            }
        }

        /// <summary>
        /// The getter needs both flags true; the setter writes both, while DataComplete and
        /// StatusComplete set one each.
        /// </summary>
        public Boolean DataStatusComplete
        {
            get
            {
                return _DataComplete && _StatusComplete;
            }

            set
            {
                _DataComplete = value;
                _StatusComplete = value;
            }
        }

        public Boolean DataComplete
        {
            set
            {
                _DataComplete = value;
            }
        }

        public Boolean StatusComplete
        {
            set
            {
                _StatusComplete = value;
            }
        }

        /// <summary>
        /// A status survives only if data exists with the same fault count. Example: data with 3
        /// faults and status with 2 leaves the status null, so the 3 items are built without
        /// status.
        /// </summary>
        public void SyncDataAndStatus()
        {
            foreach (var container in _DTCContainers.Values)
            {
                if (container.Status != null)
                {
                    if (container.Data == null)
                    {
                        container.Status = null;
                    }
                    else if (container.Data.FaultList.Count != container.Status.FaultList.Count)
                    {
                        container.Status = null;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one flat list from every container that holds data. The fault at index i is
        /// paired with status fault i when a status exists, else with null. All items from one
        /// container share that block's ECU number and display type.
        /// </summary>
        public DTCListItemWithECU OmiScanDTCList()
        {
            var DTCListItemsWithECU = new DTCListItemWithECU() { ListItem = new List<DTCListItem>() };

            foreach (DTCContainer container in _DTCContainers.Values)
            {
                if (container != null)
                {
                    FaultDataBlock FaultData = container.Data;

                    // A zero ECU number, as left by Clear, never overwrites the result, and with
                    // several positive values only the last container visited is kept.
                    if (container.ECUNumber > 0)
                    {
                        DTCListItemsWithECU.ECUNumber = container.ECUNumber;
                    }

                    if (FaultData != null)
                    {
                        int ECUNumber = FaultData.EcuNumber;

                        FaultDisplayType FaultType = GetFaultDisplayType(FaultData);

                        // Do we have Status info?
                        Boolean HasStatus = container.Status != null;

                        for (int i = 0; i < FaultData.FaultList.Count; i++)
                        {
                            // Pairing by index needs Status.FaultList to be at least as long as
                            // the data list; SyncDataAndStatus nulls any status whose count
                            // differs.
                            OmiScanDtc scanStatus = HasStatus ? container.Status.FaultList[i] : null;
                            // Create the DTCListItem
                            var DTCItem = new DTCListItem(ECUNumber, FaultData.FaultList[i], scanStatus, FaultType);

                            DTCListItemsWithECU.ListItem.Add(DTCItem);
                        }
                    }
                }
            }
            return DTCListItemsWithECU;
        }


        /// <summary>
        /// The flags are tested in the fixed order PCode, Decimal, BCD, Hex, and the first true one
        /// wins. A block with both IsDecimal and IsHex gives Decimal, and one with none gives
        /// Invalid.
        /// </summary>
        FaultDisplayType GetFaultDisplayType(FaultDataBlock faultData)
        {
            FaultDisplayType FaultType = FaultDisplayType.Invalid;

            if (faultData.IsPCode)
            {
                FaultType = FaultDisplayType.PCode;
            }
            else if (faultData.IsDecimal)
            {
                FaultType = FaultDisplayType.Decimal;
            }
            else if (faultData.IsBCD)
            {
                FaultType = FaultDisplayType.BCD;
            }
            else if (faultData.IsHex)
            {
                FaultType = FaultDisplayType.Hex;
            }

            return FaultType;
        }
    }
}
