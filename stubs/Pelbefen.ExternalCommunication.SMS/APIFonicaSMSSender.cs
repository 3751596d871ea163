// Stand-in for the suite's SMS library (Pelbefen.ExternalCommunication.SMS): client of the APIFonica SMS gateway.
// The gateway client is not rebuilt here, so no message leaves: every send fails plainly.
namespace Pelbefen.ExternalCommunication.SMS;

public class APIFonicaSMSSender
{
    private readonly string user;

    public APIFonicaSMSSender(string user, string password)
    {
        this.user = user;
    }

    /// <summary>
    /// Would send the message through the APIFonica gateway and return its response. Always throws
    /// (no gateway client in this build), so callers record the send as failed.
    /// </summary>
    public Task<string> SendMessage(string senderNumber, string phoneNumbers, string message)
    {
        throw new SMSNotSentException($"SMS not sent to '{phoneNumbers}' (account '{user}'): the APIFonica gateway client is not part of this build.");
    }
}
