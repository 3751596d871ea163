/*
 * Answers the "questionnaire filled related to not filled" report request. It first gets the
 * caller's issue access levels from the conditional group service. It then builds a
 * ServiceDeskReportDataBuilder from the context and calling user only. It hands the request, its
 * aggregate and those access levels to the builder. The report is wrapped in a DataAccessResult
 * and returned as a CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    /// <summary>
    /// MediatR routes GetIssueQuestionnaireFilledRelatedToNotFilledReportDataListQuery to this
    /// handler, and the handler returns a CommandResult wrapping a DataAccessResult.
    /// </summary>
    public class GetIssueQuestionnaireFilledRelatedToNotFilledReportDataListQueryHandler : IRequestHandler<GetIssueQuestionnaireFilledRelatedToNotFilledReportDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly UserConditionalGroupService _conditionalService;
        public GetIssueQuestionnaireFilledRelatedToNotFilledReportDataListQueryHandler(DAOContext context, ICallingUserService callingUserService, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.callingUserService = callingUserService;
            _conditionalService = conditionalService;
        }
        public async Task<ICommandResult> Handle(GetIssueQuestionnaireFilledRelatedToNotFilledReportDataListQuery request, CancellationToken cancellationToken)
        {
            // The access levels are fetched before the builder exists and are passed, unchanged,
            // as the last argument of the report call.
            var userAccesses = await _conditionalService.GetIssueDataAccessLevels();
            var builder = new ServiceDeskReportDataBuilder(context, callingUserService);
            // Aggregate is read with .Value rather than GetValueOrDefault, so the request must
            // carry an aggregate for this call to go ahead.
            DataAccessResult<IssueQuestionnaireFilledRelatedToNotFilledReportDto> result = new DataAccessResult<IssueQuestionnaireFilledRelatedToNotFilledReportDto>(await builder.GetIssueQuestionnaireFilledRelatedToNotFilled(request, request.Aggregate.Value, userAccesses));
            // The total count is set to a fixed 0 rather than derived from the report data.
            result.SetTotalCount(0);
            return new CommandResult(result);
        }
    }
}
