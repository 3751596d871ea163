/*
 * Builds grouped agent report data: every query field that shapes the grouping is passed straight
 * to the agent repository together with the caller's identity, and the repository's answer becomes
 * the command result.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetAgentReportDataListQueryHandler : IRequestHandler<GetAgentReportDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        /// <summary>
        /// Supplies the calling user's id and whether that user is an agent; both feed the grouped
        /// query.
        /// </summary>
        private readonly ICallingUserService userService;

        public GetAgentReportDataListQueryHandler(DAOContext context, ICallingUserService userService)
        {
            this.context = context;
            this.userService = userService;
        }

        public async Task<ICommandResult> Handle(GetAgentReportDataListQuery request, CancellationToken cancellationToken)
        {
            // The last argument is the negation of the agent check, so it is true only for callers
            // that are not agents; e.g. an agent caller sends false.
            return new CommandResult(await context.AgentRepository
                .GetAllGrouped(
                request,
                request.Type,
                request.ChartCategoryField,
                request.ChartField,
                request.MetricsItem,
                request.Condition,
                request.ConditionValue,
                request.Module,
                userService.UserId,
                !userService.UserIsAgent()));
        }
    }
}
