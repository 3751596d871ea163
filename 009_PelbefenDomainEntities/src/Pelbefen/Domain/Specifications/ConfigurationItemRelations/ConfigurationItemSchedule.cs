/*
 * Links a configuration item to a schedule definition, holding both foreign-key ids and their
 * navigation properties, on top of whatever BaseModel supplies.
 */
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Schedule;

namespace Pelbefen.Domain.Specifications.ConfigurationItemRelations;

public class ConfigurationItemSchedule: BaseModel
{
    public Guid ConfigurationItemId { get; set; }
    public Guid ScheduleDefinitionId     { get; set; }

    public ConfigurationItem ConfigurationItem { get; set; }
    public ScheduleDefinition ScheduleDefinition { get; set; }
}
