/*
 * Produces general issue report data for charts. It fetches the caller's issue access levels. It
 * then asks a ServiceDeskReportDataBuilder, built with the conditional service and mapper, for
 * data split by the request's chart category field and chart field. The builder also receives the
 * caller's user id, a non-agent flag and the access levels. The builder's result goes straight
 * into a CommandResult, with no DataAccessResult wrapping and no total count set here.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Configuration;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    /// <summary>
    /// The class name says GetIssueReportDataQueryHandler, but the handled request type is
    /// GetIssueReportDataListQuery, which is the type to look for when tracing dispatch.
    /// </summary>
    public class GetIssueReportDataQueryHandler : IRequestHandler<GetIssueReportDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;
        private readonly IMapper mapper;
        private int _mode;

        public GetIssueReportDataQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService, IMapper mapper, IConfiguration configuration)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
            this.mapper = mapper;
            _mode = configuration.GetValue<int>("Reports:Mode");
        }
        public async Task<ICommandResult> Handle(GetIssueReportDataListQuery request, CancellationToken cancellationToken)
        {
            // The access levels are fetched here and also handed to the builder's call, while the
            // builder itself also holds the conditional service.
            var userAccesses = await conditionalService.GetIssueDataAccessLevels();
            var builder = new ServiceDeskReportDataBuilder(context, userService, conditionalService, mapper);
            // The argument order is request, category field, chart field, user id, then the
            // non-agent flag, which is true only when UserIsAgent() is false, and finally access
            // levels.
            var result = await builder.GetReportData(request, request.ChartCategoryField, request.ChartField, userService.UserId, !userService.UserIsAgent(), userAccesses);
            return new CommandResult(result);
        }
    }
}
