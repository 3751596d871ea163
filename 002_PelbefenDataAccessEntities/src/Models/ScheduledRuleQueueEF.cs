using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// One queued run of a rule. Status is a plain int, so the type does not enforce the New, Ready,
/// Processed order.
/// </summary>
public class ScheduledRuleQueueEF : HorizonEntityBase
{
    /// <summary>
    /// The rule id to be executed
    /// </summary>
    public Guid RuleId { get; set; }
    public DateTime CreateDate { get; set; }
    public DateTime ScheduledExecutionDate { get; set; }
    /// <summary>
    /// New -> Ready -> Processed
    /// </summary>
    public int Status { get; set; }
    public string? Error { get; set; }

    public RuleDefinitionEF Rule { get; set; }
}
