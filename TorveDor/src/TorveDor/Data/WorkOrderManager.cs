/*
 * Keeps an in-memory list of work orders received as JSON from the IoT service, answers lookups by
 * test number and fuel type, and publishes a chosen work order back through that service.
 * SetIotService and SetJsonHelper must be called before the connection checks, publishing or
 * processing, since those methods dereference both fields directly. Incoming messages flow from
 * the service's JSON event into ProcessIncomingJsonData, which adds new orders and removes orders
 * named by any other state. Publish outcomes reach subscribers through WorkOrderPublishResult, and
 * a client connection failure empties the list.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using TorveDor.IoT;

namespace TorveDor.Data
{
    public class WorkOrderManager : IWorkOrderManager
    {
        private List<IWorkOrder> _allWorkOrders;
        
        private IIoTService _ioTService;
        private IJsonHelper _jsonHelper;

        /// <summary>
        /// The explicit interface event below adds and removes handlers on this same delegate, so
        /// subscribers through IWorkOrderManager and through this field share one invocation list.
        /// </summary>
        public EventHandler<WorkOrderPublishResultEventArgs> WorkOrderPublishResult;

        event EventHandler<WorkOrderPublishResultEventArgs> IWorkOrderManager.WorkOrderPublishResult
        {
            add
            {
                WorkOrderPublishResult += value;
            }

            remove
            {
                WorkOrderPublishResult -= value;
            }
        }

        public WorkOrderManager()
        {
            _allWorkOrders = new List<IWorkOrder>();
        }

        public void ShutDownService()
        {
            _ioTService.ShutDown();
        }

        public bool HaveInternetConnection()
        {
            return _ioTService.HasInternetConnection();
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so the service is asked for its own connection state only
        /// when an internet connection is reported.
        /// </summary>
        public bool IsConnected()
        {
            return HaveInternetConnection() && _ioTService.IsConnected();
        }

        public bool IsIxlarenConnectionConfigured()
        {
            return _ioTService.IsIxlarenConnectionConfigured();
        }

        public bool IsAmazonCACertificatePresent()
        {
            return _ioTService.IsAmazonCACertificatePresent();
        }

        public void ConnectToAPI()
        {
        }

        /// <summary>
        /// There is no duplicate check here; ProcessIncomingJsonData guards with WorkOrderExists
        /// before calling this method.
        /// </summary>
        public void AddWorkOrder(IWorkOrder workOrder)
        {
            if (_allWorkOrders == null)
            {
                _allWorkOrders = new List<IWorkOrder>();
            }

            _allWorkOrders.Add(workOrder);
        }

        /// <summary>
        /// A null service is ignored and the previous one is kept; a non-null service gets all
        /// three handlers subscribed.
        /// </summary>
        public void SetIotService(IIoTService iotService)
        {
            if (iotService != null)
            {
                _ioTService = iotService;
                // Incoming JSON Data event
                _ioTService.WorkOrderJsonDataReceived += IncomingWorkOrderDataReceived;
                // Work Order Publish result event
                _ioTService.WorkOrderPublishResult += _ioTService_WorkOrderPublishResult;
                // IoT Data Clear event
                _ioTService.ClientConnectionFailedEvent += _ioTService_ClientConnectionFailedEvent;
            }
        }
        
        /// <summary>
        /// Any connection failure drops every stored work order, so lookups return nothing until
        /// new orders arrive.
        /// </summary>
        private void _ioTService_ClientConnectionFailedEvent(object sender, EventArgs e)
        {
            if (_allWorkOrders != null && _allWorkOrders.Count > 0)
            {
                _allWorkOrders.Clear();
            }
        }

        private void _ioTService_WorkOrderPublishResult(object sender, WorkOrderPublishResultEventArgs e)
        {
            if (WorkOrderPublishResult != null)
            {
                WorkOrderPublishResult(this, e);
            }
        }

        public void SetJsonHelper(IJsonHelper jsonHelper)
        {
            if (jsonHelper != null)
            {
                _jsonHelper = jsonHelper;
            }
        }

        /// <summary>
        /// Matches the first order whose test number equals testNumber ignoring case, so "ab12"
        /// finds "AB12". Returning right after Remove avoids continuing an enumeration over a list
        /// that was just changed.
        /// </summary>
        public bool RemoveWorkOrder(String testNumber)
        {
            foreach (IWorkOrder workOrder in _allWorkOrders)
            {
                if (string.Compare(testNumber, workOrder.GetTestNumber(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _allWorkOrders.Remove(workOrder);
                    return true;
                }
            }
            return false;
        }

        public bool WorkOrderExists(String testNumber)
        {
            return _allWorkOrders.Any(item => string.Compare(testNumber, item.GetTestNumber(), StringComparison.OrdinalIgnoreCase) == 0);
        }

        public IWorkOrder GetWorkOrder(String testNumber)
        {
            foreach (IWorkOrder workOrder in _allWorkOrders)
            {
                if (string.Compare(testNumber, workOrder.GetTestNumber(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return workOrder;
                }
            }
            return null;
        }

        /// <summary>
        /// The fuel type name must match a FuelType name exactly. The method then returns only
        /// orders in state NEW with that fuel type, and an unknown name gives an empty list, not
        /// null.
        /// </summary>
        public List<IWorkOrder> GetAvailableWorkOrdersByFuelType(String fuelTypeString)
        {
            if (IsValidWorkOrderType(fuelTypeString))
            {
                var fuelType = (FuelType)Enum.Parse(typeof(FuelType), fuelTypeString, true);
                return _allWorkOrders.FindAll(item => item.GetFuelType() == fuelType && item.GetState() == WorkOrder.State.NEW);
            }
            return new List<IWorkOrder>();
        }

        public List<IWorkOrder> GetAvailableWorkOrders()
        {
            // FindAll builds a new list, so callers can change the result without touching the
            // stored orders.
            return _allWorkOrders.FindAll( item => item.GetState() == WorkOrder.State.NEW);
        }
        

        /// <summary>
        /// A missing order or an empty serialization raises a false result here at once. After a
        /// successful serialization, the outcome comes instead from the service's publish result
        /// event, which this manager relays.
        /// </summary>
        public void PublishWorkOrder(String testnumber)
        {
            IWorkOrder workOrder = GetWorkOrder(testnumber);
            if (workOrder != null)
            {
                string jsonString = _jsonHelper.SerializeWorkOrderToJson(workOrder);
                if (!String.IsNullOrEmpty(jsonString)) //data serialized fine
                {
                    _ioTService.PublishWorkOrder(jsonString);
                }
                else
                {
                    //data serialization failed
                    if(WorkOrderPublishResult != null)
                    {
                        WorkOrderPublishResult(this, new WorkOrderPublishResultEventArgs(false));
                    }
                }
            }
            else
            {
                //work order has been removed/expired
                if (WorkOrderPublishResult != null)
                {
                   WorkOrderPublishResult(this, new WorkOrderPublishResultEventArgs(false));
                }
            }
        }

        public void ProcessIncomingJsonData(String jsonData)
        {
            // Any exception from deserializing or handling the message is caught and discarded, so
            // a bad message is simply dropped.
            try
            {
                if (!String.IsNullOrEmpty(jsonData))
                {
                    IWorkOrder workOrder = _jsonHelper.DeserializeJsonToWorkOrder(jsonData);
                    // A message counts only if it deserializes, reports itself valid and names the
                    // same site as the service's stored site number, compared ignoring case.
                    if (workOrder != null && workOrder.IsValid() && string.Compare(workOrder.GetSiteNumber(), _ioTService.GetSiteNumberFromStore(), StringComparison.OrdinalIgnoreCase) == 0)
                    // check for populated workOrder and matching site numbers
                    {
                        if (workOrder.GetState() == WorkOrder.State.NEW)
                        {
                            if (!WorkOrderExists(workOrder.GetTestNumber()))
                            {
                                AddWorkOrder(workOrder);
                            }
                        }
                        else // action message
                        {
                            // Any state other than NEW removes the matching stored order. For
                            // example, a message for test "T1" in another state deletes T1 if it
                            // is held and is otherwise ignored.
                            if (WorkOrderExists(workOrder.GetTestNumber()))
                            {
                                RemoveWorkOrder(workOrder.GetTestNumber());
                            }
                        }
                    }

                }

            }
            catch (Exception)
            {
                // if any exceptions occur we can safely ignore them
            }
        }

        public static bool IsValidWorkOrderType(String workordertype)
        {
            return Enum.GetNames(typeof(FuelType)).Contains(workordertype);
        }
        

        private void IncomingWorkOrderDataReceived(object sender, WorkOrderJsonDataRecievedEventArgs e)
        {
            ProcessIncomingJsonData(e.JsonData);
        }

    }
}
