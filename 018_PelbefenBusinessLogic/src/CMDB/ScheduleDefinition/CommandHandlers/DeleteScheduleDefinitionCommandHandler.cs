/*
 * Deletes schedule definitions through the inherited DeleteCommandHandler, pointing it at the
 * context's ScheduleDefinition repository, with no extra steps.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Schedule;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands;

namespace Pelbefen.BusinessLogic.CMDB.ScheduleDefinition.CommandHandlers;

internal class DeleteScheduleDefinitionCommandHandler(DAOContext context, IMapper mapper)
    : DeleteCommandHandler<DeleteScheduleDefinitionCommand, Domain.Entities.Core.Schedule.ScheduleDefinition>(context, mapper)
{
    protected override ICRUDDAORepository<Domain.Entities.Core.Schedule.ScheduleDefinition> GetCRUDDAORepository()
        => _context.ScheduleDefinition;
}
