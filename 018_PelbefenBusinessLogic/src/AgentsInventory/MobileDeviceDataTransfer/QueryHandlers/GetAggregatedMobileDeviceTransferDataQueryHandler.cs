/*
 * Returns aggregated data transfer figures for one mobile agent. It passes the agent id and time
 * period from the query to the data transfer repository and wraps the answer.
 */
using MediatR;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceDataTransfer.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileDeviceDataTransfer.QueryHandlers
{
    public class GetAggregatedMobileDeviceTransferDataQueryHandler : IRequestHandler<GetAggregatedMobileDeviceTransferDataQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetAggregatedMobileDeviceTransferDataQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetAggregatedMobileDeviceTransferDataQuery request, CancellationToken cancellationToken)
        {
            // TimePeriod is passed through untouched, so the repository decides how it becomes a
            // date range.
            return new CommandResult(await context.MobileDeviceDataTransferRepository.GetAggregatedMobileDeviceTransferData(request.AgentId, request.TimePeriod));
        }
    }
}
