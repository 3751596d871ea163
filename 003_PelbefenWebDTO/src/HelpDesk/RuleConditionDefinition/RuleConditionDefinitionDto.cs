/*
 * Read model of one rule condition definition. It carries the name, the operator, both operand
 * values, the optional next-check links, the owning rule, the linked actions and the left operand
 * attribute.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition
{
    public class RuleConditionDefinitionDto : BaseDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Operator { get; set; }      

        public string LeftOperandValue { get; set; }

        public string RightOperandValue { get; set; }

        /// <summary>
        /// Nullable, so either branch can be empty when no follow-up check is set.
        /// </summary>
        public Guid? ContinueWithCheckIfTrue { get; set; }

        public Guid? ContinueWithCheckIfFalse { get; set; }
        
        public Guid RuleId { get; set; }

        public List<RuleConditionActionRelationDto> RuleConditionActionRelation { get; set; }
        
        public int? ConditionType { get; set; }
        
        public Guid? LeftOperandAttributeId { get; set; }
        /// <summary>
        /// Holds a full attribute object next to LeftOperandAttributeId; this type does not keep
        /// the two consistent.
        /// </summary>
        public AttributeDefinitionDto LeftOperandAttribute { get; set; }
    }
}
