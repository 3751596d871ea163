// Stand-in for the suite's SMS library (Pelbefen.ExternalCommunication.SMS): sending through a GSM modem on a COM port.
// The modem driver is not rebuilt here, so no message leaves: every send fails with a plain "no device" error.
namespace Pelbefen.ExternalCommunication.SMS;

public static class SMSSender
{
    /// <summary>
    /// Would open the modem's COM port and send the message to each phone number. No modem driver
    /// exists in this build: always throws, so callers record the send as failed.
    /// </summary>
    public static void HandlePortAndTrySend(COMPortSettings settings, string phoneNumbers, string message)
    {
        ArgumentNullException.ThrowIfNull(settings);
        throw new SMSNotSentException($"SMS not sent to '{phoneNumbers}': no GSM modem is available on port '{settings.Name}' (the GSM modem driver is not part of this build).");
    }
}
