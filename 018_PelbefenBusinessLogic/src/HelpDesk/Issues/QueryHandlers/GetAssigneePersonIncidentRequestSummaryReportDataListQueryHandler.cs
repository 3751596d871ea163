/*
 * Serves the assignee person incident and request summary report. A
 * ServiceDeskCustomReportDataBuilder is built for each call from the injected context and
 * calling-user service. Its AssigneePersonIncidentRequestSummary rows are wrapped in a
 * DataAccessResult and returned inside a CommandResult. Unlike the Brivolix report handlers, this
 * one fetches no issue data access levels and passes null in their place.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using System;
using System.Linq.Expressions;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers;

public class GetAssigneePersonIncidentRequestSummaryReportDataListQueryHandler : IRequestHandler<GetAssigneePersonIncidentRequestSummaryReportDataListQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ICallingUserService callingUserService;

        public GetAssigneePersonIncidentRequestSummaryReportDataListQueryHandler(DAOContext context, ICallingUserService callingUserService)
    {
        this.context = context;
        this.callingUserService = callingUserService;
        }
    public async System.Threading.Tasks.Task<ICommandResult> Handle(GetAssigneePersonIncidentRequestSummaryReportDataListQuery request, System.Threading.CancellationToken cancellationToken)
    {
        // The builder is created per call, so it works on this handler's DAOContext and the
        // current caller's identity.
        var reportDataBuilder = new ServiceDeskCustomReportDataBuilder(context, callingUserService);

        var uow = new DataAccessResult<AssigneePersonIncidentRequestSummaryReportDto>(await reportDataBuilder.AssigneePersonIncidentRequestSummary(request, null));

        // The total count is fixed at 0 rather than taken from the number of rows returned.
        uow.SetTotalCount(0);

        return new CommandResult(uow);
    }
}
