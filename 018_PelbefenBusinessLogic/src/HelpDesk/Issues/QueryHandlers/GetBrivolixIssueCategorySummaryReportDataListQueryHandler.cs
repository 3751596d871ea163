/*
 * Produces the Brivolix issue category summary report for the calling user. Handle gets the
 * caller's issue data access levels from UserConditionalGroupService and passes them with the
 * request to BrivolixIssueCategorySummary on a ServiceDeskCustomReportDataBuilder created for this
 * call. The builder's rows are wrapped in a DataAccessResult of
 * BrivolixIssueCategorySummaryReportDataDto. Its total count is set to 0, and the result is
 * returned inside a CommandResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Kendo.Mvc.Extensions;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using System;
using System.Linq.Expressions;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers;

public class GetBrivolixIssueCategorySummaryReportDataListQueryHandler : IRequestHandler<GetBrivolixIssueCategorySummaryReportDataListQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ICallingUserService userService;
    private readonly UserConditionalGroupService conditionalService;

    public GetBrivolixIssueCategorySummaryReportDataListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
    {
        this.context = context;
        this.userService = userService;
        this.conditionalService = conditionalService;
    }
    public async System.Threading.Tasks.Task<ICommandResult> Handle(GetBrivolixIssueCategorySummaryReportDataListQuery request, System.Threading.CancellationToken cancellationToken)
    {
        // The builder shares this handler's DAOContext and calling-user service, so the report is
        // built for the current caller.
        var reportDataBuilder = new ServiceDeskCustomReportDataBuilder(context, userService);
  
        // These levels are the only per-user argument besides the request that this handler gives
        // the builder.
        var accessLevels = await conditionalService.GetIssueDataAccessLevels();

        var uow = new DataAccessResult<BrivolixIssueCategorySummaryReportDataDto>(await reportDataBuilder.BrivolixIssueCategorySummary(request, accessLevels));

        // The total count is fixed at 0 rather than reflecting how many category rows were
        // produced.
        uow.SetTotalCount(0);

        return new CommandResult(uow);
    }
}
