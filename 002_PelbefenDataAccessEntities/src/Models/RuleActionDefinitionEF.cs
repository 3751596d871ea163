/*
 * Defines a rule action that can nest under a parent, forming a tree through ParentActionId,
 * ParentAction and InverseParentAction. It links to rules and conditions through relation rows.
 */
using System;
using System.Collections.Generic;

#pragma warning disable CS8632

namespace Pelbefen.DataAccess.Entities.Models
{
    public class RuleActionDefinitionEF : HorizonEntityBase
    {
        /// <summary>
        /// Creates empty sets for child actions and rule links. RuleConditionActionRelation is not
        /// created and stays null on a new instance.
        /// </summary>
        public RuleActionDefinitionEF()
        {
            InverseParentAction = new HashSet<RuleActionDefinitionEF>();
            RuleActionRelation = new HashSet<RuleActionRelationEF>();
        }

        public int ActionCode { get; set; }
        public string? Name { get; set; }
        public string? Parameters { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// Null marks an action with no parent, at the top of the tree.
        /// </summary>
        public Guid? ParentActionId { get; set; }
        public int Module { get; set; }
        public int? BusinessObject { get; set; }
        public bool WithResult { get; set; }
        public bool RepeatInErrorCase { get; set; }
        public Guid? SystemActionCode { get; set; }

        public RuleActionDefinitionEF ParentAction { get; set; }
        public ICollection<RuleActionDefinitionEF> InverseParentAction { get; set; }
        public ICollection<RuleActionRelationEF> RuleActionRelation { get; set; }
        public ICollection<RuleConditionActionRelationEF> RuleConditionActionRelation { get; set; }
    }
}
