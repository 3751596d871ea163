/*
 * Orders the actions tied to a condition. ConditionResult selects which outcome, true or false,
 * each action belongs to.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class RuleConditionActionRelation : BaseModel
	{
        public Guid ConditionId { get; set; }
        public Guid ActionId { get; set; }
        public bool ConditionResult { get; set; }
        public int OrderIndex { get; set; }
	}
}
