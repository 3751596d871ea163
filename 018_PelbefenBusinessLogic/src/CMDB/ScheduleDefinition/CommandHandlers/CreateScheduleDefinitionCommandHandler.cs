/*
 * Replaces the inherited create with its own sequence. It maps the command to a schedule
 * definition, assigns a fresh Guid and the context's DralaDexId, normalizes the entity, adds it,
 * commits and returns the new id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.Core.Schedule;

namespace Pelbefen.BusinessLogic.CMDB.ScheduleDefinition.CommandHandlers;

/// <summary>
/// Creates a schedule definition owned by the current DralaDexId.
/// </summary>
public class CreateScheduleDefinitionCommandHandler : CreateCommandHandler<CreateScheduleDefinitionCommand, Domain.Entities.Core.Schedule.ScheduleDefinition>
{

    public CreateScheduleDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.Schedule.ScheduleDefinition> GetCRUDDAORepository()
        => _context.ScheduleDefinition;

    public override async Task<ICommandResult> Handle(CreateScheduleDefinitionCommand request, CancellationToken cancellationToken)
    {
        var dao = mapper.Map<Domain.Entities.Core.Schedule.ScheduleDefinition>(request);
        // The id is generated here so that it is known before the commit and can be returned to
        // the caller.
        dao.Id = Guid.NewGuid();
        dao.DralaDexId = _context.DralaDexId;
        // Normalize runs before AddAsync, so what gets stored is the normalized form of the mapped
        // request.
        dao.Normalize();
        await GetCRUDDAORepository().AddAsync(dao);
        await _context.CommitAsync();
        return new CommandResult(dao.Id);
    }
}
