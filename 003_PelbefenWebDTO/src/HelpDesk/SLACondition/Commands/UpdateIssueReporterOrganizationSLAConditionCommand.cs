/*
 * SLA form of the reporter organization condition update command; adds no members to it.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

public class UpdateIssueReporterOrganizationSLAConditionCommand : UpdateIssueReporterOrganizationConditionCommand
{
}
