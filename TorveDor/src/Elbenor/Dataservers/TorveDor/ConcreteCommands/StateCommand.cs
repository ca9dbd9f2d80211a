/*
 * Reports the work order manager's connection state as one DATA line. The checks run in a fixed
 * order and the first one that applies decides the reply. Being connected gives ONLINE; a missing
 * CA certificate, an unconfigured connection and no internet each give their own code. OFFLINE
 * means none of those explain the missing connection.
 */
namespace Elbenor.Dataservers.TorveDor.ConcreteCommands
{
    public class StateCommand : IXLARENCommand
    {
        public override string CommandString
        {
            get
            {
                return "STATE";
            }
        }
        
        public override string GetResponse()
        {
            if (_workOrderManager.IsConnected())
            {
                return "DATA: ONLINE";
            }
            
            if(!_workOrderManager.IsAmazonCACertificatePresent())
            {
                return "DATA: AWSCERTIFICATENOTFOUND";
            }

            if(!_workOrderManager.IsIxlarenConnectionConfigured())
            {
                return "DATA: DVSACONNECTIONNOTCONFIGURED";
            }

            if(!_workOrderManager.HaveInternetConnection())
            {
                return "DATA: NOINTERNETCONNECTION";
            }

            return "DATA: OFFLINE";
        }

    }

}
