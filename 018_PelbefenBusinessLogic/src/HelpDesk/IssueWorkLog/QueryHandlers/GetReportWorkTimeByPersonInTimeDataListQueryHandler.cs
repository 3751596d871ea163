/*
 * Produces report data on work time grouped by person over time. The caller's work-log access
 * levels are fetched first. A ServiceDeskReportDataBuilder then computes the grouping from the
 * request's aggregation field, sub-aggregation field, unit type, unit mask and work log column,
 * filtered by those levels.
 */
using Microsoft.AspNetCore.Http;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;

using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;


using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.QueryHandlers;

public class GetReportWorkTimeByPersonInTimeDataListQueryHandler : IRequestHandler<GetReportWorkTimeByPersonInTimeDataListQuery, ICommandResult> {
  private readonly DAOContext context;
  private readonly ICallingUserService userService;
  private readonly UserConditionalGroupService conditionalService;

  public GetReportWorkTimeByPersonInTimeDataListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService) {
    this.context = context;
    this.userService = userService;
    this.conditionalService = conditionalService;
  }

  public async Task<ICommandResult> Handle(GetReportWorkTimeByPersonInTimeDataListQuery request, CancellationToken cancellationToken) {
    var accessLevels = await conditionalService.GetWorkLogDataAccessLevel();

    // A new builder is created for each request and bound to this context and the calling user.
    var service = new ServiceDeskReportDataBuilder(context, userService);

    // The builder's output is wrapped directly in the result, and any further shaping is left to
    // the builder.
    return new CommandResult(await service.GetReportWorkTimeGroupedByPersonInTime(request,
        request.AggregateField, request.SubAggregateField, request.UnitType, request.UnitTypeMask, request.WorklogColumn, accessLevels));
  }

}
