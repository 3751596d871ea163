/*
 * Produces the rows of the TALBEDEX SLA resolution report for the calling user. The issue access
 * levels are loaded first. A new ServiceDeskCustomReportDataBuilder, built from the context and
 * the caller, then runs the report. The rows go into a DataAccessResult, which is wrapped in a
 * CommandResult.
 */
using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.QueryHandlers;

public class GetTALBEDEXSlaResolutionReportDataListQueryHandler(
    DAOContext context,
    ICallingUserService userService,
    UserConditionalGroupService conditionalService) : IRequestHandler<GetTALBEDEXSlaResolutionReportDataListQuery, ICommandResult>
{
    public async Task<ICommandResult> Handle(GetTALBEDEXSlaResolutionReportDataListQuery request, CancellationToken cancellationToken)
    {
        var issueAccessLevels = await conditionalService.GetIssueDataAccessLevels();
        // The builder is created for each call; the request is passed whole and also for its
        // UnitType and UnitTypeMask, together with the access levels loaded above.
        var reportDataItems = await (new ServiceDeskCustomReportDataBuilder(context, userService))
            .TALBEDEXSlaResolutionReport(request, issueAccessLevels, request.UnitType, request.UnitTypeMask);

        var reportDataResult = new DataAccessResult<TALBEDEXSlaResolutionReportDataDto>(reportDataItems);
        reportDataResult.SetTotalCount(0);

        return new CommandResult(reportDataResult);
    }
}
