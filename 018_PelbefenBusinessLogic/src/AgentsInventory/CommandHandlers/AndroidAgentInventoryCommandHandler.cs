/*
 * Handles an AndroidAgentInventoryCommand sent through MediatR by passing the agent identification
 * data it carries to AndroidAgentCommunicationService.Inventory and returning that service's Guid?
 * result unchanged. The constructor only stores its three injected dependencies, and Handle awaits
 * a single service call with no logic of its own.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class AndroidAgentInventoryCommandHandler :
        IRequestHandler<AndroidAgentInventoryCommand, Guid?>
    {
        private readonly DAOContext context;
        private readonly IServiceProvider serviceProvider;
        private readonly AndroidAgentCommunicationService agentCommunicationService;

        public AndroidAgentInventoryCommandHandler(DAOContext context, IServiceProvider serviceProvider, AndroidAgentCommunicationService agentCommunicationService)
        {
            this.context = context;
            this.serviceProvider = serviceProvider;
            this.agentCommunicationService = agentCommunicationService;
        }

        /// <summary>
        /// No try/catch wraps the call, so an exception thrown inside Inventory reaches whoever
        /// sent the command instead of becoming a null result.
        /// </summary>
        public async Task<Guid?> Handle(AndroidAgentInventoryCommand request, CancellationToken cancellationToken)
        {
            return await this.agentCommunicationService.Inventory(request.AgentIdentificationData);
        }
    }
}
