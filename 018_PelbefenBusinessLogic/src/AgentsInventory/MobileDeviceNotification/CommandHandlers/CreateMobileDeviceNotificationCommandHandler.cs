/*
 * Stores a notification sent by an Android agent, then removes that agent's notifications older
 * than 90 days. Both steps go through AndroidAgentCommunicationService, and the result of adding
 * the notification is returned in a CommandResult. Unlike the battery handler, nothing is caught
 * here, so an exception from either step propagates to the caller.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceNotification.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileDeviceNotification.CommandHandlers
{
    public class CreateMobileDeviceNotificationCommandHandler : CreateCommandHandler<CreateMobileDeviceNotificationCommand, Domain.Entities.AgentsInventory.Mobile.MobileDeviceNotification>
    {
        /// <summary>
        /// null! only quiets the nullable warning, because the constructor always assigns the
        /// field.
        /// </summary>
        private readonly AndroidAgentCommunicationService agentCommunicationService = null!;

        public CreateMobileDeviceNotificationCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, AndroidAgentCommunicationService agentCommunicationService) : base(context, mapper, serviceProvider)
        {
            this.agentCommunicationService = agentCommunicationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDeviceNotification> GetCRUDDAORepository()
        {
            return _context.MobileDeviceNotificationRepository;
        }

        public override async Task<ICommandResult> Handle(CreateMobileDeviceNotificationCommand request, CancellationToken cancellationToken)
        {
            var result = await agentCommunicationService.AddNotification(request);
            // The cutoff is computed in UTC when the request is handled. A call at 08:00 UTC
            // removes entries older than 08:00 UTC ninety days before. The new notification is
            // newer than the cutoff, so it is never the one removed.
            await agentCommunicationService.RemoveOldAgentNotificationHistory(request.AgentId, DateTime.UtcNow.AddDays(-90));

            return new CommandResult(result);
        }
    }
}
