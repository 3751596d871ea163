using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskScheduledLogs.CommandHandlers;

/// <summary>
/// Opens the run log of an agent's queue entry, for the scheduled run the entry was queued from
/// (the latest queued run of its task path no later than the entry).
/// </summary>
public class StartAgentTaskScheduledLogCommandHandler(DAOContext context) : IRequestHandler<StartAgentTaskScheduledLogCommand, ICommandResult>
{
    public async Task<ICommandResult> Handle(StartAgentTaskScheduledLogCommand request, CancellationToken cancellationToken)
    {
        var queue = (await context.AgentTaskQueueRepository.GetAsync(request.AgentTaskQueueId)).Data.FirstOrDefault();
        var run = queue == null ? null : await context.AgentTaskScheduledRepository.GetLatestQueuedForTaskPathAsync(queue.AgentTaskPathId, queue.CreatedDate);
        if (run == null)
            return new CommandResult(ResultStatus.NotFound);
        var log = new AgentTaskScheduledLog { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, AgentId = queue!.AgentId, AgentTaskScheduledId = run.Id };
        await context.AgentTaskScheduledLogRepository.AddAsync(log);
        await context.CommitAsync();
        return new CommandResult(log.Id);
    }
}
