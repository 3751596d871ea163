/*
 * Delete request for a credential, adding nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.Credentials.Commands;
public class DeleteCredentialCommand : DeleteCommand
{
}
