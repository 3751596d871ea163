/*
 * Records a battery state reported by an Android agent, then prunes that agent's older battery
 * history, both through AndroidAgentCommunicationService. Any exception from either call is caught
 * and turned into an InternalServerError result carrying the exception message. Otherwise the id
 * returned by the create step is the result.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceBatteryState.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileDeviceBatteryState.CommandHandlers
{
    public class CreateMobileDeviceBatteryStateCommandHandler : CreateCommandHandler<CreateMobileDeviceBatteryStateCommand, Domain.Entities.AgentsInventory.Mobile.MobileDeviceBatteryState>
    {
        /// <summary>
        /// null! only quiets the nullable warning, because the constructor always assigns the
        /// field.
        /// </summary>
        private readonly AndroidAgentCommunicationService agentCommunicationService = null!;

        public CreateMobileDeviceBatteryStateCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, AndroidAgentCommunicationService agentCommunicationService) : base(context, mapper, serviceProvider)
        {
            this.agentCommunicationService = agentCommunicationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDeviceBatteryState> GetCRUDDAORepository()
        {
            return _context.MobileDeviceBatteryStateRepository;
        }

        public override async Task<ICommandResult> Handle(CreateMobileDeviceBatteryStateCommand request, CancellationToken cancellationToken)
        {
            // Declared outside the try so it can be returned after it. Every path that reaches the
            // final return has overwritten it with CreateBatteryState's result.
            var result = Guid.Empty;
            try
            {
                result = await agentCommunicationService.CreateBatteryState(request);
                // Pruning runs after the create. If pruning throws, the caller gets an error even
                // though CreateBatteryState has already completed.
                await agentCommunicationService.RemoveOldAgentBatteryHistory(request.AgentId);
            }
            catch (Exception e)
            {
                // Only the exception message is kept. The exception is neither rethrown nor logged
                // here.
                return new CommandResult(Utilities.ResultStatus.InternalServerError, e.Message);
            }

            return new CommandResult(result);
        }
    }
}
