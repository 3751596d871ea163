/*
 * Joins a condition to an action with an order index. ConditionResult is stored per link, so one
 * condition can point to different actions for true and for false.
 */
using System;
#pragma warning disable CS8632

namespace Pelbefen.DataAccess.Entities.Models
{
    public class RuleConditionActionRelationEF : HorizonEntityBase
    {
        public Guid ConditionId { get; set; }
        public Guid ActionId { get; set; }
        public bool ConditionResult { get; set; }
        public int OrderIndex { get; set; }

        public RuleActionDefinitionEF RuleAction { get; set; }

        public RuleConditionDefinitionEF RuleCondition { get; set; }
    }
}
