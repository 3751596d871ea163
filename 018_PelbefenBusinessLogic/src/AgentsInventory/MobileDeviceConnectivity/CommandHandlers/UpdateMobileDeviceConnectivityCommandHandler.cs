/*
 * Applies a connectivity update reported by an Android agent. It passes the whole command to
 * AndroidAgentCommunicationService.UpdateConnectivity and returns the service's answer wrapped in
 * a CommandResult. Handle does not use the repository hook required by the UpdateCommandHandler
 * base. There is no try/catch, so exceptions from the service reach the caller.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceConnectivity.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileDeviceConnectivity.CommandHandlers
{
    public class UpdateMobileDeviceConnectivityCommandHandler : UpdateCommandHandler<UpdateMobileDeviceConnectivityCommand, Domain.Entities.AgentsInventory.Mobile.MobileDeviceConnectivity>
    {
        /// <summary>
        /// null! only quiets the nullable warning, because the constructor always assigns the
        /// field.
        /// </summary>
        private readonly AndroidAgentCommunicationService agentCommunicationService = null!;

        public UpdateMobileDeviceConnectivityCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, AndroidAgentCommunicationService agentCommunicationService) : base(context, mapper, serviceProvider)
        {
            this.agentCommunicationService = agentCommunicationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDeviceConnectivity> GetCRUDDAORepository()
        {
            return _context.MobileDeviceConnectivityRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateMobileDeviceConnectivityCommand request, CancellationToken cancellationToken)
        {
            // Whatever UpdateConnectivity returns becomes the payload. No status is set beyond
            // what the CommandResult constructor provides.
            var result = new CommandResult(await agentCommunicationService.UpdateConnectivity(request));

            return result;
        }
    }
}
