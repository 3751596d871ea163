
/*
 * Holds the serial-port settings for one GSM modem. Stop bits is a double so that a value such as
 * 1.5 fits, and parity may be null.
 */
namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class GSMModemConfigurationEF : HorizonEntityBase
    {
        public string Name { get; set; }
        public string COMPortName { get; set; }
        public int COMPortSpeed { get; set; }
        public int COMPortDataBitsNumber { get; set; }
        public Nullable<int> COMPortParityMode { get; set; }
        public double COMPortStopBitsNumber { get; set; }
        public bool IsDefault { get; set; }
    }
}
