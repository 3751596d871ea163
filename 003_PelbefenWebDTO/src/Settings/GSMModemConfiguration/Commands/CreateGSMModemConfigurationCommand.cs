/*
 * Carries serial port settings for a new GSM modem: port name, speed, data bits, parity and stop
 * bits, plus a default flag.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Commands
{
    public class CreateGSMModemConfigurationCommand : CreateCommand
    {
        public string Name { get; set; }

        public string? COMPortName { get; set; }

        public int COMPortSpeed { get; set; }

        public int COMPortDataBitsNumber { get; set; }

        public int? COMPortParityMode { get; set; }

        /// <summary>
        /// A double, so 1.5 stop bits fits.
        /// </summary>
        public double COMPortStopBitsNumber { get; set; }

        public bool IsDefault { get; set; }
    }
}
