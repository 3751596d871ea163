/*
 * Delete command that names a schedule and a configuration item by their ids.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.ScheduleDefinition.Commands;

public class DetachScheduleDefinitionFromCICommand : DeleteCommand
{
    public Guid ScheduleId { get; set; }
    public Guid ConfigurationItemId { get; set; }
}
