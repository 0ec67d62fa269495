/*
 * Holds one network device's identity and addressing as strings, each exposed through a property
 * whose setter stores the value and then calls RaisePropertyChanged with that property's name.
 * LanWindow creates one instance for each matching line of a UDP search reply, numbering ID from
 * 1. It later reads MAC, IPAddress, Mask, Gateway and Port back from the selected instance to
 * build a SetIP command.
 */
namespace TorraDor.subInterface
{
    public class Device : ObeservableObject
    {
        private string id;
        public string ID
        {
            set
            {
                id = value;
                // The string passed must match the property name exactly, so rename both together;
                // the setter raises even when the new value equals the old one.
                RaisePropertyChanged("ID");
            }
            get
            {
                return id;
            }
        }

        private string pn;
        public string PN
        {
            set
            {
                pn = value;
                RaisePropertyChanged("PN");
            }
            get
            {
                return pn;
            }
        }

        private string sn;
        public string SN
        {
            set
            {
                sn = value;
                RaisePropertyChanged("SN");
            }
            get
            {
                return sn;
            }
        }
        private string ipAddress;
        public string IPAddress
        {
            set
            {
                ipAddress = value;
                RaisePropertyChanged("IPAddress");
            }
            get
            {
                return ipAddress;
            }
        }

        private string mask;
        public string Mask
        {
            set
            {
                mask = value;
                RaisePropertyChanged("Mask");
            }
            get
            {
                return mask;
            }
        }

        private string gateway;
        public string Gateway
        {
            set
            {
                gateway = value;
                RaisePropertyChanged("Gateway");
            }
            get
            {
                return gateway;
            }
        }

        /// <summary>
        /// Kept as text so any edited value can be stored; LanWindow checks it with int.TryParse
        /// and rejects values above 65535 before sending.
        /// </summary>
        private string port;
        public string Port
        {
            set
            {
                port = value;
                RaisePropertyChanged("Port");
            }
            get
            {
                return port;
                
            }
        }

        private string mac;
        public string MAC
        {
            set
            {
                mac = value;
                RaisePropertyChanged("MAC");
            }
            get
            {
                return mac;
            }
        }

    }
}
