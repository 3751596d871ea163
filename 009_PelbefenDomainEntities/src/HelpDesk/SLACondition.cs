/*
 * Holds one condition of an SLA definition. An operator compares a left operand, given as text and
 * optionally as an attribute, with a right operand. The condition also carries an optional action
 * type and an OrderIndex for its position among the definition's conditions.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.Helpdesk;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class SLACondition : BaseModel
	{
		public string Name { get; set; }
		public int ConditionType { get; set; }
		public SLAConditionActionType? ActionType { get; set; }
		public string Operator { get; set; }
		public string LeftOperandValue { get; set; }
		public string RightOperandValue { get; set; }
		public int OrderIndex { get; set; }
		public Guid SLADefinitionId { get; set; }
		public Guid? LeftOperandAttributeId { get; set; }
        
        public SLADefinition SLADefinition { get; set; }
		public AttributeDefinition LeftOperandAttribute { get; set; }
	}
}
