/*
 * Contract for holding work orders keyed by test number and linking them to an IoT service. The
 * IoT service and JSON helper are supplied through setters, and inbound JSON arrives as a string
 * for processing. PublishWorkOrder returns void, so its outcome reaches callers only through the
 * WorkOrderPublishResult event.
 */
using System;
using System.Collections.Generic;
using TorveDor.IoT;

namespace TorveDor.Data
{
    public interface IWorkOrderManager
    {
        event EventHandler<WorkOrderPublishResultEventArgs> WorkOrderPublishResult;

        void SetIotService(IIoTService iotService);

        void SetJsonHelper(IJsonHelper jsonHelper);
        void AddWorkOrder(IWorkOrder workOrder);

        bool RemoveWorkOrder(string testNumber);

        IWorkOrder GetWorkOrder(string testnumber);

        bool WorkOrderExists(string testnumber);

        /// <summary>
        /// The fuel type is passed here as a string, while IWorkOrder exposes it as FuelType.
        /// </summary>
        List<IWorkOrder> GetAvailableWorkOrdersByFuelType(string fuelTypeString);

        List<IWorkOrder> GetAvailableWorkOrders();

        void PublishWorkOrder(string testnumber);

        void ProcessIncomingJsonData(string jsonData);

        bool IsConnected();

        bool HaveInternetConnection();

        bool IsIxlarenConnectionConfigured();

        bool IsAmazonCACertificatePresent();

        void ConnectToAPI();

        void ShutDownService();
    }
}
