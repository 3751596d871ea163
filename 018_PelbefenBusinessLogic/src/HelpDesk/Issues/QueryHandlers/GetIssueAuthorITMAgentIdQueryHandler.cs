/*
 * Returns the ITM agent id of an issue's author as a one-element list of nullable int with status
 * OK. A zero from the repository is turned into null, so 0 and a missing id reach callers the same
 * way. For example, 0 gives [null] and 42 gives [42].
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers;

public class GetIssueAuthorITMAgentIdQueryHandler : IRequestHandler<GetIssueAuthorITMAgentIdQuery, ICommandResult>
{
    DAOContext context;

    public GetIssueAuthorITMAgentIdQueryHandler(DAOContext context)
    {
        this.context = context;
    }

    public async System.Threading.Tasks.Task<ICommandResult> Handle(GetIssueAuthorITMAgentIdQuery request, System.Threading.CancellationToken cancellationToken)
    {
        var agentId = await context.IssueRepository.GetIssueAuthorITMAgentId(request.IssueId);

        return new CommandResult
        {
            Data = new List<int?> { agentId == 0 ? null : agentId },
            CommandStatus = Utilities.ResultStatus.OK
        };
    }
}
