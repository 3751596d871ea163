/*
 * Form condition update for issue statuses that reuses UpdateIssueStatusConditionCommand without
 * adding members.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands
{
    public class UpdateIssueStatusFormConditionCommand : UpdateIssueStatusConditionCommand
    {
    }
}
