/*
 * Update command with no added members, so it carries only what UpdateCommand defines.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class DeleteIssueCommand : UpdateCommand
{
}
