/*
 * Stores a location reported by a mobile agent through UpdateLocation, then asks the same service
 * to remove old location history for that agent, and returns the id the update produced. The two
 * service calls run in sequence and neither is wrapped in a try/catch, so a failure surfaces to
 * the caller.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class MobileAgentLocationCommandHandler : CreateCommandHandler<MobileAgentLocationCommand, MobileDeviceLocation>
    {
        private readonly DAOContext context;
        private readonly AndroidAgentCommunicationService agentCommunicationService;

        public MobileAgentLocationCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, AndroidAgentCommunicationService agentCommunicationService) : base(context, mapper, serviceProvider)
        {
            this.context = context;
            this.agentCommunicationService = agentCommunicationService;
        }

        protected override ICRUDDAORepository<MobileDeviceLocation> GetCRUDDAORepository()
        {
            return _context.MobileDeviceLocationRepository;
        }

        public override async Task<ICommandResult> Handle(MobileAgentLocationCommand request, CancellationToken cancellationToken)
        {
            var id = await agentCommunicationService.UpdateLocation(request);
            // Runs only after UpdateLocation has completed, so the new location already exists
            // when cleanup is requested; if the update throws, cleanup never runs.
            await agentCommunicationService.RemoveOldAgentLocationHistory(request.AgentId);
            return new CommandResult(id);
        }
    }
}
