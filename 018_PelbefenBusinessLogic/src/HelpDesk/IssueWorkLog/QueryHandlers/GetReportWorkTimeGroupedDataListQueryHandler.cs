/*
 * Returns grouped work time report data straight from the work log repository. The caller's
 * work-log access levels are fetched first. They are passed along with the request's unit type,
 * unit mask, work log column and the calling user's id, so the grouping is restricted to what that
 * caller may see.
 */
using Microsoft.AspNetCore.Http;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;

using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.QueryHandlers;

public class GetReportWorkTimeGroupedDataListQueryHandler : IRequestHandler<GetReportWorkTimeGroupedDataListQuery, ICommandResult> {
  private readonly DAOContext context;
  private readonly ICallingUserService userService;
  private readonly UserConditionalGroupService conditionalService;

  public GetReportWorkTimeGroupedDataListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService) {
    this.context = context;
    this.userService = userService;
    this.conditionalService = conditionalService;
  }

  public async Task<ICommandResult> Handle(GetReportWorkTimeGroupedDataListQuery request, CancellationToken cancellationToken) {
    var accessLevels = await conditionalService.GetWorkLogDataAccessLevel();
    // Unlike the other report handlers, this one goes to the repository itself and also passes the
    // calling user's id.
    return new CommandResult(
    await context.IssueWorkLogRepository.GetReportWorkTimeGrouped(request, request.UnitType, request.UnitTypeMask, request.WorklogColumn, userService.UserId, accessLevels));
  }
}
