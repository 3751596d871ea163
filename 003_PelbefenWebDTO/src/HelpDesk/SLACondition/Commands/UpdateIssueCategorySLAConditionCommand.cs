/*
 * Issue-category rule-condition update, used for SLA conditions and adding nothing.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

public class UpdateIssueCategorySLAConditionCommand : UpdateIssueCategoryConditionCommand
{
}
