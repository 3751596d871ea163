/*
 * Read model that ties a condition to an action, with the condition result it belongs to and an
 * integer OrderIndex.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition
{
    public class RuleConditionActionRelationDto : BaseDto
    {
        public Guid Id { get; set; }
        public Guid ConditionId { get; set; }
        public Guid ActionId { get; set; }
        public bool ConditionResult { get; set; }
        public int OrderIndex { get; set; }
    }
}
