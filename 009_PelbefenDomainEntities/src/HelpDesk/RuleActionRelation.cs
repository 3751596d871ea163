/*
 * Join row placing an action within a rule. Each RuleId and ActionId pair carries an OrderIndex.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class RuleActionRelation : BaseModel
	{
        public Guid RuleId { get; set; }
        public Guid ActionId { get; set; }
        public int OrderIndex { get; set; }
	}
}
