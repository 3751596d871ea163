/*
 * Accepts a hardware scan sent by a mobile agent and hands the whole command to
 * AndroidAgentCommunicationService.PushHardwareScan, returning the id the service reports in a
 * CommandResult. Handle replaces the base create behaviour, so the repository chosen below is not
 * what stores the scan here.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class MobileAgentHardwareScanCommandHandler : CreateCommandHandler<MobileAgentHardwareScanCommand, ScanMobileDeviceHardware>
    {
        private readonly DAOContext context;
        private readonly AndroidAgentCommunicationService agentCommunicationService;

        public MobileAgentHardwareScanCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, AndroidAgentCommunicationService agentCommunicationService) : base(context, mapper, serviceProvider)
        {
            this.context = context;
            this.agentCommunicationService = agentCommunicationService;
        }

        /// <summary>
        /// Supplies the base CreateCommandHandler with its repository; Handle below does not call
        /// it.
        /// </summary>
        protected override ICRUDDAORepository<ScanMobileDeviceHardware> GetCRUDDAORepository()
        {
            return _context.ScanMobileDeviceHardwareRepository;
        }

        /// <summary>
        /// There is no try/catch here, so an exception from PushHardwareScan reaches the caller,
        /// unlike the software and file scan handlers, which map it to InternalServerError.
        /// </summary>
        public override async Task<ICommandResult> Handle(MobileAgentHardwareScanCommand request, CancellationToken cancellationToken)
        {
            var addedRecordId = await agentCommunicationService.PushHardwareScan(request);
            return new CommandResult(addedRecordId);
        }
    }
}
