/*
 * Looks up the nullable flag that the repository derives from one issue's workflow stage actions.
 * It returns that flag as the single element of a list with status OK.
 */
using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.QueryHandlers;

public class GetIsIssueServiceByWorkflowStageActionsQueryHandler(DAOContext context) : IRequestHandler<GetIsIssueServiceByWorkflowStageActionsQuery, ICommandResult>
{
    private DAOContext context = context;

    public async Task<ICommandResult> Handle(GetIsIssueServiceByWorkflowStageActionsQuery request, CancellationToken cancellationToken)
    {
        var result = await context.IssueRepository.GetIssueWorkflowIsIssueServiceByWorkflowStageActions(request.IssueId);

        // A null flag is still returned as one null element, so the list always has exactly one
        // entry.
        return new CommandResult()
        {
            Data = new List<bool?> { result },
            CommandStatus = ResultStatus.OK
        };
    }
}
