/*
 * Join row linking a configuration item to a schedule definition. Both keys are non-nullable, so
 * each row needs both.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class ConfigurationItemScheduleEF : HorizonEntityBase
{
    public Guid ConfigurationItemId { get; set; }
    public Guid ScheduleDefinitionId { get; set; }

    public ConfigurationItemEF ConfigurationItem { get; set; }
    public Models.Scheduler.ScheduleDefinitionEF ScheduleDefinition { get; set; }
}
