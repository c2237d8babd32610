/*
 * Bindable record of one network adapter's IP settings, kept beside the related WMI
 * ManagementObject, an index and a description. The address, subnet, gateway and two DNS values
 * raise PropertyChanged when set; the other properties do not.
 */
using System;
using System.Management;
using Infrastructure.Models;

namespace Module.Sensor.Models
{
    public class NetworkCard : ModelBase
    {
        #region Constructor
        /// <summary>
        /// The chained assignment runs every setter with an empty string. All five address fields
        /// therefore start non-null, and each raises one PropertyChanged.
        /// </summary>
        public NetworkCard()
        {
            IPAddress = IPSubnet = DefaultIPGateway = FirstDNS = SecondDNS = "";
        }
        #endregion

        #region Properties
        public ManagementObject ManagementObject { get; set; }

        public string Index { get; set; }

        public string Description { get; set; }

        public string IPAddress
        {
            get {return ipAddress;}
            set { ipAddress = value; RaisePropertyChanged("IPAddress"); }
        } private string ipAddress;

        public string IPSubnet
        {
            get { return ipSubnet; }
            set { ipSubnet = value; RaisePropertyChanged("IPSubnet"); }
        } private string ipSubnet;

        public string DefaultIPGateway
        {
            get { return defaultIPGateway; }
            set { defaultIPGateway = value; RaisePropertyChanged("DefaultIPGateway"); }
        } private string defaultIPGateway;

        public string FirstDNS
        {
            get { return firstDNS; }
            set { firstDNS = value; RaisePropertyChanged("FirstDNS"); }
        } private string firstDNS;

        public string SecondDNS
        {
            get { return secondDNS; }
            set { secondDNS = value; RaisePropertyChanged("SecondDNS"); }
        } private string secondDNS;
        #endregion
    }
}
