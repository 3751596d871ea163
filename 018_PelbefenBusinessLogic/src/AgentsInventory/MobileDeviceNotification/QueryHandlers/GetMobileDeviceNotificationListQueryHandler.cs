/*
 * Lists mobile device notifications. Handle overrides the base list flow and calls the
 * notification repository's GetAllAsync with the query object alone, wrapping the answer in a
 * CommandResult without going through the injected mapper.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceNotification.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileDeviceNotification.QueryHandlers
{
    public class GetMobileDeviceNotificationListQueryHandler : GetListQueryHandler<GetMobileDeviceNotificationListQuery, Domain.Entities.AgentsInventory.Mobile.MobileDeviceNotification>
    {
        public GetMobileDeviceNotificationListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {

        }

        protected override IReadDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDeviceNotification> GetReadDAORepository()
        {
            return _context.MobileDeviceNotificationRepository;
        }

        public override async Task<ICommandResult> Handle(GetMobileDeviceNotificationListQuery request, CancellationToken cancellationToken)
        {
            // Unlike the profile list, no agent id is passed separately, so any narrowing travels
            // inside the query object itself.
            return new CommandResult(await _context.MobileDeviceNotificationRepository.GetAllAsync(request));
        }
    }
}
