/*
 * Saves a SIM hardware scan pushed by an Android agent, then trims that agent's older SIM scan
 * history, both through AndroidAgentCommunicationService. The push result is returned in a
 * CommandResult. The trim call receives no cutoff, so the retention rule is decided inside the
 * service. There is no try/catch, so an exception from either step reaches the caller.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceHardwareSIM.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileDeviceHardwareSIM.CommandHandlers
{
    public class MobileDeviceHardwareSIMScanCommandHandler : CreateCommandHandler<MobileDeviceHardwareSIMScanCommand, ScanMobileDeviceHardwareSIM>
    {
        /// <summary>
        /// null! only quiets the nullable warning, because the constructor always assigns the
        /// field.
        /// </summary>
        private readonly AndroidAgentCommunicationService agentCommunicationService = null!;

        public MobileDeviceHardwareSIMScanCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, AndroidAgentCommunicationService agentCommunicationService) : base(context, mapper, serviceProvider)
        {
            this.agentCommunicationService = agentCommunicationService;
        }

        protected override ICRUDDAORepository<ScanMobileDeviceHardwareSIM> GetCRUDDAORepository()
        {
            return _context.ScanMobileDeviceHardwareSIMRepository;
        }

        public override async Task<ICommandResult> Handle(MobileDeviceHardwareSIMScanCommand request, CancellationToken cancellationToken)
        {
            var result = await agentCommunicationService.PushHardwareSIMScan(request);
            // Runs after the push, so the scan just stored already exists when the old history is
            // trimmed. If trimming throws, the push result is not returned.
            await agentCommunicationService.RemoveOldAgentSIMScanHistory(request.AgentId);

            return new CommandResult(result);
        }
    }
}
