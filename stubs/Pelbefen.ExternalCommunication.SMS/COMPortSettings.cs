// Stand-in for the suite's SMS library (Pelbefen.ExternalCommunication.SMS): COM port settings of a GSM modem.
namespace Pelbefen.ExternalCommunication.SMS;

public class COMPortSettings
{
    public string Name { get; set; }

    public int Speed { get; set; }

    public int DataBitsNumber { get; set; }

    /// <summary>Parity mode by name (Pelbefen.Shared.Helpdesk.BitParity).</summary>
    public string ParityMode { get; set; }

    public double StopBitsNumber { get; set; }
}
