/*
 * Produces the daily close-average report rows for issues. The request's grouping fields and
 * schedule definition go to ServiceDeskCustomReportDataBuilder, which also gets the database
 * context and the calling user. The rows it returns come back as one OK result.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using System;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.QueryHandlers
{
    public class GetIssueDailyCloseAvgReportDataListQueryHandler : GetListQueryHandler<GetIssueDailyCloseAvgReportDataListQuery, Issue>, IRequestHandler<GetIssueDailyCloseAvgReportDataListQuery, ICommandResult>
    {
        private readonly ICallingUserService callingUserService;

        public GetIssueDailyCloseAvgReportDataListQueryHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        /// <summary>
        /// This is the repository hook that the GetListQueryHandler base requires; Handle below
        /// reads its rows through the report builder instead.
        /// </summary>
        protected override IReadDAORepository<Issue> GetReadDAORepository()
        {
            return this._context.IssueRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueDailyCloseAvgReportDataListQuery request, CancellationToken cancellationToken)
        {
            var rb = new ServiceDeskCustomReportDataBuilder(_context, callingUserService);
            // The request is passed whole and also as its Aggregate, SubAggregate and
            // ScheduleDefinitionId values, and the awaited rows are wrapped as
            // IssueDailyCloseAvgDto data.
            var result = new DataAccessResult<IssueDailyCloseAvgDto>(await rb.IssueDailyCloseAvgData(request, request.Aggregate, request.SubAggregate, request.ScheduleDefinitionId));
            // Page size is set to zero on the wrapped rows before they are returned.
            result.SetPageSize(0);
            return new CommandResult(result)
            {
                CommandStatus = Utilities.ResultStatus.OK,
            };
        }
    }
}
