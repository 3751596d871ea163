/*
 * Delete request for an issue form definition; no extra members.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Commands;

public class RemoveIssueFormDefinitionCommand : DeleteCommand
{
}
