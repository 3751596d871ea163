/*
 * Filter parameters for listing rule condition definitions. Every filter is nullable, so a caller
 * can leave any of them out.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Queries
{
    public class GetRuleConditionDefinitionListQuery : BaseListQuery
    {
        public Guid? AssignedToRuleId { get; set; }
        public int? Module { get; set; }
        public int? BusinessObject { get; set; }
    }
}
