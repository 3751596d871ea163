/*
 * Returns a stored GSM modem configuration: id, name, serial port settings and whether it is the
 * default.
 */
using System;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.GSMModemConfiguration
{
    public class GSMModemConfigurationDto : BaseDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The port name may be null.
        /// </summary>
        public string? COMPortName { get; set; }

        public int COMPortSpeed { get; set; }

        public int COMPortDataBitsNumber { get; set; }

        public int? COMPortParityMode { get; set; }

        public double COMPortStopBitsNumber { get; set; }

        public bool IsDefault { get; set; }
    }
}
