/*
 * Join entity linking a rule to an event. Both keys are required, so each row names exactly one of
 * each.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models;

public class RuleEventRelationEF : HorizonEntityBase
{
    public Guid RuleId { get; set; }
    public Guid EventId { get; set; }

    public EventDefinitionEF Event { get; set; }
    public RuleDefinitionEF Rule { get; set; }
}
