/*
 * Returns the ids of the persons assigned to one issue, but only to a caller with read access to
 * it. DataPermissionService is consulted first. When access is denied, Handle returns null instead
 * of a CommandResult, so callers must handle a null response. Otherwise the repository's id
 * collection is placed in Data unchanged with status OK.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using MediatR;
using System;
namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers;

public class GetIssueAssigneePersonIdsQueryHandler 
	: IRequestHandler<GetIssueAssigneePersonIdsQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly IMapper mapper;
    private readonly DataPermissionService dataPermissionService;

    public GetIssueAssigneePersonIdsQueryHandler(
        DAOContext context,
        IMapper mapper,
        DataPermissionService dataPermissionService)
    {
        this.context = context;
        this.mapper = mapper;
        this.dataPermissionService = dataPermissionService;
    }
    public async System.Threading.Tasks.Task<ICommandResult> Handle(GetIssueAssigneePersonIdsQuery request, System.Threading.CancellationToken cancellationToken)
    {
        // The repository is only queried after this read check on request.IssueId succeeds.
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, Pelbefen.Shared.Common.AccessLevel.Read))
        {
            return null;
        }

        var result = await context.IssueRepository.GetAssigneePersonIds(request.IssueId);

        return new CommandResult
        {
			Data = result,
            CommandStatus = Utilities.ResultStatus.OK
        };
    }
}
