/*
 * Carries the same serial port settings as the create command, used to change an existing GSM
 * modem entry.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Commands
{
    public class UpdateGSMModemConfigurationCommand : UpdateCommand
    {
        public string Name { get; set; }

        public string? COMPortName { get; set; }

        public int COMPortSpeed { get; set; }

        public int COMPortDataBitsNumber { get; set; }

        public int? COMPortParityMode { get; set; }

        /// <summary>
        /// A double, so fractional stop bits such as 1.5 fit.
        /// </summary>
        public double COMPortStopBitsNumber { get; set; }

        public bool IsDefault { get; set; }
    }
}
