/*
 * Update request carrying an account identifier and a password besides the inherited Id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Account.Commands
{
	public class SetPasswordByLoginExternalKeyCommand : UpdateCommand
	{
		public string AccountIdentifier { get; set; }

		public string Password { get; set; }
	}
}
