/*
 * Returns the assignee group id of one issue as a one-element list of nullable Guid, with status
 * OK. No permission check is made before the repository call.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using MediatR;
using System;
using System.Collections.Generic;
namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers;

public class GetIssueAssigneeGroupIdQueryHandler 
	: IRequestHandler<GetIssueAssigneeGroupIdQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly IMapper mapper;

    public GetIssueAssigneeGroupIdQueryHandler(
        DAOContext context,
        IMapper mapper)
    {
        this.context = context;
        this.mapper = mapper;
    }
    public async System.Threading.Tasks.Task<ICommandResult> Handle(GetIssueAssigneeGroupIdQuery request, System.Threading.CancellationToken cancellationToken)
    {
        var result = await context.IssueRepository.GetIssueAssigneeGroupId(request.IssueId);

        return new CommandResult
        {
			Data = new List<Guid?>() { result },
            CommandStatus = Utilities.ResultStatus.OK
        };
    }
}
