/*
 * Defines an SLA target with a duration in seconds, a type code, an action, an optional schedule,
 * and a translated name and description beside legacy strings. It also owns its list of
 * conditions.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Schedule;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class SLADefinition : BaseModel, INameable
	{
		public bool IsActive { get; set; }
		public string NameOld { get; set; }
		public Translation Name { get; set; }
		public Guid? NameId { get; set; }
		public int SLAType { get; set; }
		public SLADefinitionAction SLAAction { get; set; }
		/// <summary>
		/// Whole seconds, so for example 8 hours is stored as 28800.
		/// </summary>
		public int DurationInSeconds { get; set; }
		public string DescriptionOld { get; set; }
		public Translation Description { get; set; }
		public Guid? DescriptionId { get; set; }
		public int OrderIndex { get; set; }
		public Guid? ScheduleDefinitionId { get; set; }
        
        public ScheduleDefinition ScheduleDefinition { get; set; }
		public List<SLACondition> SLAConditions { get; set; }

		/// <summary>
		/// Unlike the other GetName methods here, this one returns null rather than an empty string
		/// when Name is null.
		/// </summary>
		public string GetName(LanguageCode languageCode)
		{
			return Name?.GetText(languageCode);
		}
	}
}
