/*
 * Defines an automation rule: an active flag, module and optional business object, ordering, an
 * optional triggering event and an optional schedule. It also holds the starting condition and its
 * ordered action relations.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class RuleDefinition : BaseModel, INameable
	{
		public bool IsActive { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public int Module { get; set; }
		public int? BusinessObject { get; set; }
		public string Sorting { get; set; }
        public string SecondSorting { get; set; }
		public int OrderIndex { get; set; }
		/// <summary>
		/// ActionCount is a stored number that nothing here derives from RuleActionRelation.
		/// </summary>
		public int ActionCount { get; set; }
		public Guid? TriggeringEventId { get; set; }
		public int? TriggeringEventCode { get; set; }
		public bool IsAgent { get; set; }
		public Guid? ScheduleId { get; set; }
		public Guid? StartingConditionId { get; set; }

		public EventDefinition TriggeringEvent { get; set; }

        public DateTime? LastScheduledExecutionDate { get; set; }
        public TaskSchedulerDefinition Schedule { get; set; }
		public RuleConditionDefinition StartingCondition { get; set; }
		public List<RuleActionRelation> RuleActionRelation { get; set; }

		/// <summary>
		/// Rule names are not translated, so every language code returns the same Name.
		/// </summary>
		public string GetName(LanguageCode languageCode) => Name;
    }
}
