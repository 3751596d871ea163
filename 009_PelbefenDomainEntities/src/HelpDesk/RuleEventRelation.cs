/*
 * Join row tying a rule to an event definition. Only the event side has a navigation property.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class RuleEventRelation : BaseModel
	{
        public Guid RuleId { get; set; }
        public Guid EventId { get; set; }
        public EventDefinition Event { get; set; }
	}
}
