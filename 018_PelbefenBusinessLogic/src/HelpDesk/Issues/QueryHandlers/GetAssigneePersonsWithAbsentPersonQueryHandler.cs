/*
 * Returns the assignee persons of one issue, as produced by the repository's
 * GetAssigneePersonsWithAbsentPerson, but only to a caller with read access to that issue. The
 * permission check runs first. When it fails, Handle returns null rather than a CommandResult, so
 * callers must be ready for a null result. Otherwise the repository list goes into Data unchanged,
 * with status OK.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using MediatR;
namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers;

public class GetAssigneePersonsWithAbsentPersonQueryHandler 
	: IRequestHandler<GetAssigneePersonsWithAbsentPersonQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly IMapper mapper;
    private readonly DataPermissionService dataPermissionService;

    public GetAssigneePersonsWithAbsentPersonQueryHandler(
        DAOContext context,
        IMapper mapper,
        DataPermissionService dataPermissionService)
    {
        this.context = context;
        this.mapper = mapper;
        this.dataPermissionService = dataPermissionService;
    }
    public async System.Threading.Tasks.Task<ICommandResult> Handle(GetAssigneePersonsWithAbsentPersonQuery request, System.Threading.CancellationToken cancellationToken)
    {
        // Read access is checked on the issue named by request.IssueId; while this is false the
        // repository is never queried.
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, Pelbefen.Shared.Common.AccessLevel.Read))
        {
            return null;
        }

        var result = await context.IssueRepository.GetAssigneePersonsWithAbsentPerson(request.IssueId);

        return new CommandResult
        {
			Data = result,
            CommandStatus = Utilities.ResultStatus.OK
        };
    }
}
