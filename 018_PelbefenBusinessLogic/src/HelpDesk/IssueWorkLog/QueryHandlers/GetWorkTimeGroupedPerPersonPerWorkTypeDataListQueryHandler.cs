/*
 * Produces report data on work time grouped per person and per work type. The caller's work-log
 * access levels are fetched and handed to a ServiceDeskReportDataBuilder bound to this context and
 * the calling user. The builder uses them with the request's unit type, unit mask and work log
 * column. Its result is returned with the status set explicitly to OK.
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

public class GetWorkTimeGroupedPerPersonPerWorkTypeDataListQueryHandler : IRequestHandler<GetWorkTimeGroupedPerPersonPerWorkTypeDataListQuery, ICommandResult> {
  private readonly DAOContext context;
  private readonly ICallingUserService callingUserService;
  private readonly UserConditionalGroupService conditionalService;

  public GetWorkTimeGroupedPerPersonPerWorkTypeDataListQueryHandler(DAOContext context, ICallingUserService callingUserService, UserConditionalGroupService conditionalService) {
    this.context = context;
    this.callingUserService = callingUserService;
    this.conditionalService = conditionalService;
  }

  public async Task<ICommandResult> Handle(GetWorkTimeGroupedPerPersonPerWorkTypeDataListQuery request, CancellationToken cancellationToken) {
    // The levels restrict which persons' entries feed the grouping.
    var accessLevels = await conditionalService.GetWorkLogDataAccessLevel();
    var service = new ServiceDeskReportDataBuilder(context, callingUserService);
    // The request's WorkLogColumn property selects which work log value is summed per person and
    // work type.
    return new CommandResult(await service.GetReportWorkTimeGroupedPerPersonPerWorkType(request, request.UnitType,
      request.UnitTypeMask, request.WorkLogColumn, accessLevels)) { CommandStatus = ResultStatus.OK };
  }

}
