/*
 * Represents one node of a rule's condition chain. An operator compares a left operand, given as
 * text and optionally as an attribute, with a right operand value. ContinueWithCheckIfTrue and
 * ContinueWithCheckIfFalse point to the next condition for each result. The Invoke flags and the
 * action relations attach actions to either result.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class RuleConditionDefinition : BaseModel
	{
		/// <summary>
		/// Starts the relation list empty, so callers can add to it without a null check.
		/// </summary>
		public RuleConditionDefinition()
		{
			RuleConditionActionRelation = new List<RuleConditionActionRelation>();
		}

		public string Name { get; set; }


		public string Operator { get; set; }
		public string LeftOperandValue { get; set; }
		public string RightOperandValue { get; set; }

		public Guid? ContinueWithCheckIfTrue { get; set; }
		public Guid? ContinueWithCheckIfFalse { get; set; }
		public RuleConditionDefinition ContinueWithCheckIfFalseNavigation { get; set; }
		public RuleConditionDefinition ContinueWithCheckIfTrueNavigation { get; set; }

		public bool InvokeActionsIfTrue { get; set; }
		public bool InvokeActionsIfFalse { get; set; }

		public Guid RuleId { get; set; }

		public Guid? LeftOperandAttributeId { get; set; }
		public int? ConditionType { get; set; }


		public List<RuleConditionActionRelation> RuleConditionActionRelation { get; set; }
		public AttributeDefinition LeftOperandAttribute { get; set; }
	}
}
