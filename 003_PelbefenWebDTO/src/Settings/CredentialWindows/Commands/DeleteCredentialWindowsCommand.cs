/*
 * Delete request for a credential-windows record, adding nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.CredentialWindows.Commands;
public class DeleteCredentialWindowsCommand : DeleteCommand
{
}
