/*
 * Lists the issue categories used by an author, through the repository's
 * GetNonEmptyCategoriesAsync. The list is filtered by the caller's issue-category data access
 * levels and by the requested limit on the number of categories. Only the repository result's Data
 * is kept; it is rewrapped in a new DataAccessResult of IssueCategoryDto with the total count set
 * to 0.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Newtonsoft.Json;
using System;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers;

public class GetIssueCategoriesUsedbyUserListQueryHandler : IRequestHandler<GetIssueCategoriesUsedbyUserListQuery, ICommandResult>
{
    private readonly UserConditionalGroupService conditionalGroupService;
    private readonly DAOContext context;
    public GetIssueCategoriesUsedbyUserListQueryHandler(DAOContext context,
        UserConditionalGroupService conditionalGroupService)
    {
        this.context = context;
        this.conditionalGroupService = conditionalGroupService;
    }
    public async System.Threading.Tasks.Task<ICommandResult> Handle(GetIssueCategoriesUsedbyUserListQuery request, System.Threading.CancellationToken cancellationToken)
    {
        // This asks for issue-category access levels, not the issue data access levels that the
        // report and search handlers use.
        var accessLevels = await conditionalGroupService.GetIssueCategoryDataAccessLevel();

        var uow = new DataAccessResult<Pelbefen.Web.DTO.HelpDesk.IssueCategory.IssueCategoryDto>(
            (await context.IssueRepository.GetNonEmptyCategoriesAsync(accessLevels, request.AuthorId, request.LimitNumberOfCategories)).Data);

        // The total count is fixed at 0 rather than set to the number of categories returned.
        uow.SetTotalCount(0);

        return new CommandResult(uow);
    }
}
