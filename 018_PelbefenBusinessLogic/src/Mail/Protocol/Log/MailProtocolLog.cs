/*
 * Declares an empty log class with only a parameterless constructor.
 */
namespace Mail.Protocol.Log;

public class MailProtocolLog
{
	#region constructors

	public MailProtocolLog()
	{

	}
	#endregion
}
