/*
 * Holds one node's failover network addresses, role and state, and DeepCopy returns a
 * field-by-field MemberwiseClone.
 */
using System.Xml.Serialization;

namespace SytaDor.Failover
{
    public class FailoverConfig
    {
        public string activeIp = "";
        public string inactiveIp = "";
        /// <summary>
        /// As a dotted mask, 0xffffff00 is 255.255.255.0.
        /// </summary>
        public long subnetMask = 0xffffff00;
        public string gateWay = "";
        public string dns1 = "";
        public string dns2 = "";
        public string primaryFailoverNetIp = "";
        public string secondaryFailoverNetIp = "";
        public FailoverRole foRole;
        public FailoverState foState;

        public FailoverConfig DeepCopy()
        {
            return (FailoverConfig)this.MemberwiseClone();
        }
    }
}
