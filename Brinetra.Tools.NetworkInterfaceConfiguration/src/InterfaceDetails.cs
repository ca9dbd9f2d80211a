using System.Net;

namespace Brinetra.Tools.NetworkInterfaceConfiguration
{
	/// <summary>
	/// Use this class to create a Dhcp configured network interface or if you need to set a specific IPAddress and Subnet.
	/// </summary>
	public class InterfaceDetails
	{
        private string _name;
        private IPAddress _ipAddress;
        private IPAddress _subnet;
        private IPAddress _gateway;
        private bool _dhcp;


        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public IPAddress IPAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }
        
        public IPAddress Subnet
        {
            get { return _subnet; }
            set { _subnet = value; }
        }


        public IPAddress Gateway
        {
            get { return _gateway; }
            set { _gateway = value; }
        }


        public bool Dhcp
        {
            get { return _dhcp; }
            set { _dhcp = value; }
        }

        public InterfaceDetails(){}
    }
}
