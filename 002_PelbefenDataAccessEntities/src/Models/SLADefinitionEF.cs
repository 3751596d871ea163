using Pelbefen.DataAccess.Entities.Models.Scheduler;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Soft removal here clears IsActive instead of setting a RemovedDate, unlike the other removable
/// entities in this set.
/// </summary>
public class SLADefinitionEF : HorizonEntityBase
{
    /// <summary>
    /// soft delete column:
    /// - removed entities will have this value set to false. all other lookup queries must filter to only show if isactive is true.
    /// - if the code marks an already "removed" entity as "not removed", set this back to true
    /// </summary>
    public bool IsActive { get; set; }
    public string? NameOld { get; set; }
    public TranslationEF Name { get; set; }
    public Guid? NameId { get; set; }
    /// <summary>
    /// FirstResponse: If not met, escalation rule will trigger.
    /// FullResolution: System or manually check and calculate if conditions are met. Automatically responds to requester and requests a rating. 
    /// </summary>
    public int SLAType { get; set; }
    /// <summary>
    /// What should happen when each of the defined SLA conditions are fulfilled
    /// </summary>
    public SLADefinitionAction SLAAction { get; set; }
    /// <summary>
    /// This is an int, so the longest duration is 2,147,483,647 seconds, about 68 years. For
    /// example, one day is 86,400 and a working week of 5 × 8 hours is 144,000.
    /// </summary>
    public int DurationInSeconds { get; set; }
    public string? DescriptionOld { get; set; }
    public TranslationEF? Description { get; set; }
    public Guid? DescriptionId { get; set; }
    /// <summary>
    /// The lower the indexnumber is, the higher is this SLA in priority.
    /// </summary>
    public int OrderIndex { get; set; }
    public Guid? ScheduleDefinitionId { get; set; }
    public ScheduleDefinitionEF? ScheduleDefinition { get; set; }

    /// <summary>
    /// No constructor initializes these collections, so they stay null until they are loaded or
    /// assigned.
    /// </summary>
    public ICollection<SLAConditionEF> SLAConditions { get; set; }
    public ICollection<IssueSLAEF> IssueSLA { get; set; }
    public ICollection<DocumentRelationEF> DocumentRelation { get; set; }
}
