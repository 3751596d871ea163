/*
 * Stores serial port settings for a GSM modem: port name, speed, data bits, optional parity mode
 * and stop bits, plus a default flag.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.GSMModems;

public class GSMModemConfigurationDO : BaseModel
{
    public string Name { get; set; }
    public string COMPortName { get; set; }
    public int COMPortSpeed { get; set; }
    public int COMPortDataBitsNumber { get; set; }
    public int? COMPortParityMode { get; set; }
    public double COMPortStopBitsNumber { get; set; }
    public bool IsDefault { get; set; }
}
