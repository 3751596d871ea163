// Stand-in for the suite's SMS library (Pelbefen.ExternalCommunication.SMS): the error every stand-in sender raises.
namespace Pelbefen.ExternalCommunication.SMS;

public class SMSNotSentException : Exception
{
    public SMSNotSentException(string message) : base(message)
    {
    }
}
