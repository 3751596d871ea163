/*
 * Carries four settable strings: a database host, a database name, a user name and a password.
 */
namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
	public class EZDUsersSynchronizationActionParams
	{
		public string Host { get; set; }
		public string DatabaseName { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
	}
}
