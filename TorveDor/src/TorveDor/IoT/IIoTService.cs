/*
 * Abstracts the messaging connection. Outgoing work orders are sent as strings. Inbound JSON,
 * publish outcomes and connection failures come back only through events, never as return values.
 */
using System;

namespace TorveDor.IoT
{ 
    public interface IIoTService
    {        
        void PublishWorkOrder(string msg);

        bool IsConnected();

        void ConnectToService();

        event EventHandler<WorkOrderJsonDataRecievedEventArgs> WorkOrderJsonDataReceived;

        event EventHandler<WorkOrderPublishResultEventArgs> WorkOrderPublishResult;

        event EventHandler ClientConnectionFailedEvent;

        string GetSiteNumberFromStore();

        bool HasInternetConnection();

        bool IsAmazonCACertificatePresent();

        bool IsIxlarenConnectionConfigured();

        void ShutDown();
                
        /// <summary>
        /// The bool argument matches the outcome that WorkOrderPublishResult carries.
        /// </summary>
        void FirePublishingResult(bool result);
    }
}
