/*
 * Returns grouped document data for a chart report. Handle passes the request's type, category
 * field, chart field, metric, condition and condition value to the repository's GetAllGrouped,
 * together with the calling user's id and a flag from the user's agent status, and wraps what
 * comes back in a CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.Core.Document.QueryHandlers
{
    public class GetDocumentReportDataListQueryHandler: IRequestHandler<GetDocumentReportDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;

        public GetDocumentReportDataListQueryHandler(DAOContext context, ICallingUserService userService)
        {
            this.context = context;
            this.userService = userService;
        }

        public  async Task<ICommandResult> Handle(GetDocumentReportDataListQuery request, CancellationToken cancellationToken)
        {
            // The last argument is true when the caller is not an agent, and it is passed along
            // with the caller's UserId.
            var result = await context.DocumentRepository.GetAllGrouped(request, request.Type, request.ChartCategoryField, request.ChartField, request.MetricsItem,
                request.Condition, request.ConditionValue, userService.UserId, 
                !userService.UserIsAgent());
            return new CommandResult(result);
        }        
    }
}
