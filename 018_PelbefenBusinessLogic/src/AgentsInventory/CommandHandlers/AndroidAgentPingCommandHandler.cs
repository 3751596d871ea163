/*
 * Handles an AndroidAgentPingCommand by forwarding its AgentId to
 * AndroidAgentCommunicationService.Ping and returning the Guid? that Ping produces without change.
 * Apart from storing its injected dependencies, the handler keeps no state, so each call is one
 * awaited service call.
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
    public class AndroidAgentPingCommandHandler :
        IRequestHandler<AndroidAgentPingCommand, Guid?>
    {
        private readonly DAOContext context;
        private readonly IServiceProvider serviceProvider;
        private readonly AndroidAgentCommunicationService agentCommunicationService;

        public AndroidAgentPingCommandHandler(DAOContext context, IServiceProvider serviceProvider, AndroidAgentCommunicationService agentCommunicationService)
        {
            this.context = context;
            this.serviceProvider = serviceProvider;
            this.agentCommunicationService = agentCommunicationService;
        }

        /// <summary>
        /// Nothing here checks AgentId or catches errors; a failure inside Ping surfaces as an
        /// exception to the sender of the command.
        /// </summary>
        public async Task<Guid?> Handle(AndroidAgentPingCommand request, CancellationToken cancellationToken)
        {
            return await this.agentCommunicationService.Ping(request.AgentId);
        }
    }
}
