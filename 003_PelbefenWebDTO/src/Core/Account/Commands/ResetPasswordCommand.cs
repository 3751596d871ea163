/*
 * Create-style request carrying a user name and a new password.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Account.Commands
{
	public class ResetPasswordCommand : CreateCommand
	{
		public string UserName { get; set; }

		public string NewPassword { get; set; }
	}
}
