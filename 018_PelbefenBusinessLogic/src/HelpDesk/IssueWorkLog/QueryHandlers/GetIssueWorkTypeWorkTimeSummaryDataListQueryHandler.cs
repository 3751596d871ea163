/*
 * Builds the work-time summary by work type for a report. The caller's work-log access levels are
 * fetched and passed, together with the request and its unit type, to a custom report data
 * builder. The builder's rows are returned as one unpaged list with an explicit OK status.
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
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.QueryHandlers;

public class GetIssueWorkTypeWorkTimeSummaryDataListQueryHandler : IRequestHandler<GetIssueWorkTypeWorkTimeSummaryDataListQuery, ICommandResult> {
  private readonly DAOContext context;
  private readonly ICallingUserService callingUserService;
  private readonly UserConditionalGroupService conditionalService;

  public GetIssueWorkTypeWorkTimeSummaryDataListQueryHandler(DAOContext context, ICallingUserService callingUserService, UserConditionalGroupService conditionalService) {
    this.context = context;
    this.callingUserService = callingUserService;
    this.conditionalService = conditionalService;
  }

  public async Task<ICommandResult> Handle(GetIssueWorkTypeWorkTimeSummaryDataListQuery request, CancellationToken cancellationToken) {
    // Access levels are resolved per call, so each request is filtered by its own caller's rights.
    var accessLevels = await conditionalService.GetWorkLogDataAccessLevel();
    var service = new ServiceDeskCustomReportDataBuilder(context, callingUserService);
    // The third argument is passed as null here.
    var periods = await service.IssueWorkTypeWorkTimeSummaryData(request, request.UnitType, null, accessLevels);

    var result = new DataAccessResult<IssueWorkTypeWorkTimeSummaryDataDto>(periods);
    // Setting the page size to the row count puts every row on a single page. For example, 12 rows
    // give a page size of 12.
    result.SetPageSize(periods.Count);

    return new CommandResult(result)
    {
      CommandStatus = ResultStatus.OK
    };
  }

}
