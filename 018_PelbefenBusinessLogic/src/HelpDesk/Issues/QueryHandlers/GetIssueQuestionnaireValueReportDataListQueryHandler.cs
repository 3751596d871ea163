/*
 * Answers the questionnaire value report request by handing the whole request to a
 * ServiceDeskReportDataBuilder. Unlike the handlers that fetch access levels first, this one does
 * no work of its own before the build. It gives the builder the conditional group service and the
 * mapper, alongside the context and calling user. The single report is wrapped in a
 * DataAccessResult with a total count of 0.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    public class GetIssueQuestionnaireValueReportDataListQueryHandler : IRequestHandler<GetIssueQuestionnaireValueReportDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly UserConditionalGroupService _conditionalService;
        /// <summary>
        /// The mapper is kept only so it can be given to the builder; Handle uses it nowhere else.
        /// </summary>
        private readonly IMapper mapper;

        public GetIssueQuestionnaireValueReportDataListQueryHandler(DAOContext context, ICallingUserService callingUserService, UserConditionalGroupService conditionalService, IMapper mapper)
        {
            this.context = context;
            this.callingUserService = callingUserService;
            _conditionalService = conditionalService;
            this.mapper = mapper;
        }
        public async Task<ICommandResult> Handle(GetIssueQuestionnaireValueReportDataListQuery request, CancellationToken cancellationToken)
        {
            // This is the four-argument builder constructor, so the builder receives the
            // conditional service itself rather than a ready list of access levels.
            var builder = new ServiceDeskReportDataBuilder(context, callingUserService, _conditionalService, mapper);
            // Only the request is passed to GetIssueQuestionnaireValue; any aggregate or filter
            // settings travel inside it.
            DataAccessResult<IssueQuestionnaireValueReportDto> result = new DataAccessResult<IssueQuestionnaireValueReportDto>(await builder.GetIssueQuestionnaireValue(request));
            // Total count is pinned to 0, whatever the wrapped report holds.
            result.SetTotalCount(0);
            return new CommandResult(result);
        }
    }
}
