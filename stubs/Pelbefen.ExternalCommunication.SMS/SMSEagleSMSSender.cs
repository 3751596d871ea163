// Stand-in for the suite's SMS library (Pelbefen.ExternalCommunication.SMS): client of an SMSEagle hardware SMS gateway.
// The gateway client is not rebuilt here, so no message leaves: every send fails plainly.
namespace Pelbefen.ExternalCommunication.SMS;

public class SMSEagleSMSSender
{
    private readonly string user;

    public SMSEagleSMSSender(string user, string password)
    {
        this.user = user;
    }

    /// <summary>
    /// Would send the message through modem <paramref name="modemNo"/> of the SMSEagle gateway and
    /// return its response. Always throws (no gateway client in this build), so callers record the
    /// send as failed.
    /// </summary>
    public Task<string> SendMessage(string senderNumber, string phoneNumbers, string message, int modemNo)
    {
        throw new SMSNotSentException($"SMS not sent to '{phoneNumbers}' (account '{user}', modem {modemNo}): the SMSEagle gateway client is not part of this build.");
    }
}
