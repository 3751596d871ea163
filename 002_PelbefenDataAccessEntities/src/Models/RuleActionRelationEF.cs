/*
 * Joins a rule to an action; both keys are required, and OrderIndex stores the action's position
 * within that rule.
 */
using System;

#pragma warning disable CS8632

namespace Pelbefen.DataAccess.Entities.Models
{
    public class RuleActionRelationEF : HorizonEntityBase
    {
        public Guid RuleId { get; set; }

        public Guid ActionId { get; set; }

        public int OrderIndex { get; set; }

        public RuleActionDefinitionEF Action { get; set; }

        public RuleDefinitionEF Rule { get; set; }
    }
}
