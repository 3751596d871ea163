using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceNotification.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileDeviceNotification.QueryHandlers;

/// <summary>
/// One notification of a mobile device by id, read through the shared get handler.
/// </summary>
public class GetMobileDeviceNotificationQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetMobileDeviceNotificationQuery, Domain.Entities.AgentsInventory.Mobile.MobileDeviceNotification>(context, mapper)
{
    protected override IReadDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDeviceNotification> GetReadDAORepository() => _context.MobileDeviceNotificationRepository;
}
