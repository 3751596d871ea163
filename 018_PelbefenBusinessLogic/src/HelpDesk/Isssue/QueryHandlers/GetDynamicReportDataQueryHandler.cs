/*
 * Builds dynamic service desk report data and returns it as a list holding at most one item,
 * always with status OK. A new ServiceDeskReportDataBuilder is created for each call from the
 * context, the caller and the localizer. Only the IssuesOpenClose report type is filled in; any
 * other type returns an empty list.
 */
using MediatR;

using Microsoft.Extensions.Localization;

using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.Reports.ReportData;

namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.QueryHandlers;

public class GetDynamicReportDataQueryHandler(
   DAOContext context,
   ICallingUserService callingUserService,
   UserConditionalGroupService conditionalService,
   IStringLocalizer<SharedResource> stringLocalizer) : IRequestHandler<GetDynamicReportDataQuery, ICommandResult>
{
    public async Task<ICommandResult> Handle(GetDynamicReportDataQuery request, CancellationToken cancellationToken)
    {
        var builder = new ServiceDeskReportDataBuilder(context, callingUserService, stringLocalizer);
        var data = new List<ReportDataDynamicDto>();
        if (request.ReportType == SystemReportDefinitionTypeCode.IssuesOpenClose)
        {
            // A missing AggregateField falls back to its type's default value, and
            // SubAggregateField is passed as given. The caller's issue access levels are fetched
            // only when this report type is requested.
            var dataItem = await builder.GetReportInTimeDynamicAsync(request, request.AggregateField.GetValueOrDefault(), request.SubAggregateField, await conditionalService.GetIssueDataAccessLevels());
            data.Add(dataItem);
        }

        return new CommandResult
        {
            Data = data,
            CommandStatus = Utilities.ResultStatus.OK
        };
    }
}
