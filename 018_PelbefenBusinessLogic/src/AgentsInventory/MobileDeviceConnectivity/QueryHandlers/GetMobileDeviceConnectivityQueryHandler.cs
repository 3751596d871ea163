using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceConnectivity.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileDeviceConnectivity.QueryHandlers;

/// <summary>
/// One connectivity record of a mobile device by id, read through the shared get handler.
/// </summary>
public class GetMobileDeviceConnectivityQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetMobileDeviceConnectivityQuery, Domain.Entities.AgentsInventory.Mobile.MobileDeviceConnectivity>(context, mapper)
{
    protected override IReadDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDeviceConnectivity> GetReadDAORepository() => _context.MobileDeviceConnectivityRepository;
}
