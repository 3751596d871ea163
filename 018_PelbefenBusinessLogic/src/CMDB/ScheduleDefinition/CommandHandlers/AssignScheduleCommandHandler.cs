/*
 * Assigns configuration items to a schedule. The schedule is either an existing one named by
 * ScheduleId or a new one mapped from ScheduleToCreate and added first. The new schedule, if any,
 * and the assignments are saved by one commit at the end.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Specifications.ConfigurationItemRelations;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.ScheduleDefinition.CommandHandlers;

public class AssignScheduleCommandHandler : CreateCommandHandler<AssignScheduleCommand, ConfigurationItemSchedule>
{
    public AssignScheduleCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<ConfigurationItemSchedule> GetCRUDDAORepository()
        => _context.ConfigurationItemScheduleRepository;

    public override async Task<ICommandResult> Handle(AssignScheduleCommand request, CancellationToken cancellationToken)
    {
        Guid scheduleId;
        // An existing ScheduleId wins. ScheduleToCreate is only read when no ScheduleId is given.
        if (request.ScheduleId.HasValue)
        {
            scheduleId = request.ScheduleId.Value;
        }
        else
        {
            // Precondition: ScheduleToCreate must be set whenever ScheduleId is absent.
            var scheduleDao = mapper.Map<Domain.Entities.Core.Schedule.ScheduleDefinition>(request.ScheduleToCreate!);
            scheduleId = Guid.NewGuid();
            scheduleDao.Id = scheduleId;
            await _context.ScheduleDefinitionRepository.AddAsync(scheduleDao);
        }
        // The result carries the schedule id in both cases, whether it came from the request or
        // was just generated.
        var commandResult = new CommandResult(scheduleId);
        await _context.ConfigurationItemScheduleRepository.AssingCIsToSchedule(request.CIIds, scheduleId);

        // Nothing is persisted until this single commit, so the schedule and its assignments are
        // saved together.
        await _context.CommitAsync();

        return commandResult;
    }
}
