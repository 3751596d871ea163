/*
 * Returns a single mobile device policy through the generic get query handler, which does the
 * lookup and builds the result. This class only tells it which repository to read by overriding
 * GetReadDAORepository. Any change to how a single policy is fetched or mapped therefore belongs
 * in GetQueryHandler or the repository.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Queries;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.MobileDevicePolicy.QueryHandlers;

public class GetMobileDevicePolicyQueryHandler : GetQueryHandler<GetMobileDevicePolicyQuery, Domain.Entities.AgentsInventory.Mobile.MobileDevicePolicy>
{
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public GetMobileDevicePolicyQueryHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    { }
    /// <summary>
    /// Gets the read dao repository.
    /// </summary>
    /// <returns></returns>
    protected override IReadDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDevicePolicy> GetReadDAORepository()
    {
        return _context.MobileDevicePolicyRepository;
    }
}
