/*
 * Update request carrying a Token alongside the inherited Id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Account.Commands
{
	public class ConfirmResetPasswordCommand : UpdateCommand
	{
		public string Token { get; set; }
	}
}
