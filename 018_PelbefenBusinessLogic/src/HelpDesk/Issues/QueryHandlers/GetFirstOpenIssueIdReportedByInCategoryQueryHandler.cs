/*
 * Looks up the id of the first open issue reported by a given reporter in a given issue category.
 * The repository returns a nullable Guid, which is wrapped in a one-element list so it fits
 * CommandResult.Data. The status is always OK, and no data permission check is made.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers;

public class GetFirstOpenIssueIdReportedByInCategoryQueryHandler 
	: IRequestHandler<GetFirstOpenIssueIdReportedByInCategoryQuery, ICommandResult>
{
    private readonly DAOContext context;

    public GetFirstOpenIssueIdReportedByInCategoryQueryHandler(
        DAOContext context)
    {
        this.context = context;
    }
    public async System.Threading.Tasks.Task<ICommandResult> Handle(GetFirstOpenIssueIdReportedByInCategoryQuery request, System.Threading.CancellationToken cancellationToken)
    {
        var result = await context.IssueRepository.GetFirstOpenIssueIdReportedByInCategory(request.ReporterId, request.IssueCategoryId);

        return new CommandResult
        {
			Data = new List<Guid?>() { result },
            CommandStatus = Utilities.ResultStatus.OK
        };
    }
}
