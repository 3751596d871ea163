using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledActionLog.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskScheduledLogs.CommandHandlers;

/// <summary>
/// The agent reports the result of one action of its run (the repository stores it at once).
/// </summary>
public class CreateAgentTaskScheduledActionLogCommandHandler(DAOContext context) : IRequestHandler<CreateAgentTaskScheduledActionLogCommand, ICommandResult>
{
    public async Task<ICommandResult> Handle(CreateAgentTaskScheduledActionLogCommand request, CancellationToken cancellationToken)
        => new CommandResult(await context.AgentTaskScheduledActionLogRepository.AddAsync(request));
}
