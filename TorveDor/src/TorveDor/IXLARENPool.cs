/*
 * Builds one work-order manager, gives it a JSON helper and an IoT service, and shares it through
 * a lazily created instance.
 */
using TorveDor.Data;
using TorveDor.IoT;

namespace TorveDor
{
    public class IXLARENPool
    {
        private readonly IWorkOrderManager _workOrderManager;

        private static readonly object _padlock = new object();

        private static IXLARENPool _instance;

        public IWorkOrderManager WorkOrderManager => _workOrderManager;

        public static IXLARENPool Instance
        {
            get
            {
                // The lock is taken only while no instance exists, and the inner test stops two
                // racing threads from each building one.
                if (_instance == null)
                {
                    lock (_padlock)
                    {
                        if (_instance == null)
                        {
                            _instance = new IXLARENPool();
                        }
                    }
                }

                return _instance;
            }
        }

        public IXLARENPool()
        {
            _workOrderManager = new WorkOrderManager();
            _workOrderManager.SetJsonHelper(new JsonHelper());
            // Constructing IoTService starts connecting at once, so creating the pool also starts
            // the network connection.
            _workOrderManager.SetIotService(new IoTService());
        }
    }
}
