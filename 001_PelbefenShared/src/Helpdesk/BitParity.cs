namespace Pelbefen.Shared.Helpdesk;

/// <summary>
/// Parity mode of a GSM modem's COM port; stored as a number in
/// GSMModemConfiguration.COMPortParityMode and handed on by name to the port settings.
/// </summary>
public enum BitParity
{
    Parity = 0,
    None = 1,
}
