/*
 * Delete request for an SNMP credential, adding nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.Credentials.SNMP.Commands;
public class DeleteCredentialSNMPCommand : DeleteCommand
{

}
