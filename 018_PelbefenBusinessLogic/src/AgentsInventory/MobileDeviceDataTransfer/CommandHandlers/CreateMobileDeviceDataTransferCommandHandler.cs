/*
 * Stores data transfer figures pushed by an Android agent, then deletes that agent's transfer
 * history older than 90 days. It returns the boolean from the push step. It implements
 * IRequestHandler directly and answers with a plain bool rather than an ICommandResult.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceDataTransfer.Commands;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileDeviceDataTransfer.CommandHandlers
{
    public class CreateMobileDeviceDataTransferCommandHandler : IRequestHandler<CreateMobileDeviceDataTransferCommand, bool>
    {
        private readonly DAOContext context;
        private readonly IServiceProvider serviceProvider;
        private readonly AndroidAgentCommunicationService agentCommunicationService;

        public CreateMobileDeviceDataTransferCommandHandler(DAOContext context, IServiceProvider serviceProvider, AndroidAgentCommunicationService agentCommunicationService)
        {
            this.context = context;
            this.serviceProvider = serviceProvider;
            this.agentCommunicationService = agentCommunicationService;
        }

        public async Task<bool> Handle(CreateMobileDeviceDataTransferCommand request, CancellationToken cancellationToken)
        {
            var result = await agentCommunicationService.PushDataTransfer(request);
            // The cutoff is taken in UTC at call time, so a request handled at noon UTC uses noon
            // UTC 90 days earlier. Cleanup runs even when PushDataTransfer returned false.
            await agentCommunicationService.RemoveOldAgentDataTransferHistory(request.AgentId, DateTime.UtcNow.AddDays(-90));

            return result;
        }
    }
}
