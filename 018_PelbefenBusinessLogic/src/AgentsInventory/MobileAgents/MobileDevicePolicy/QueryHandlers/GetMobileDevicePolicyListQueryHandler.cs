using AutoMapper;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.MobileDevicePolicy.QueryHandlers;

/// <summary>
/// Lists policies filtered by the agent id on the request, replacing the base list behaviour.
/// </summary>
public class GetMobileDevicePolicyListQueryHandler : GetListQueryHandler<GetMobileDevicePolicyListQuery, Domain.Entities.AgentsInventory.Mobile.MobileDevicePolicy>, IRequestHandler<GetMobileDevicePolicyListQuery, ICommandResult>
{
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public GetMobileDevicePolicyListQueryHandler(DAOContext context, IMapper mapper)
         : base(context, mapper)
    { }

    /// <summary>
    /// Gets the read dao repository.
    /// </summary>
    /// <returns></returns>
    protected override IReadDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDevicePolicy> GetReadDAORepository()
    {
        // The repository comes from _context here, while the single-item handler uses _context.
        return _context.MobileDevicePolicyRepository;
    }

    /// <summary>
    /// The request is passed along with the agent id; the repository applies the agent filter.
    /// </summary>
    public override async Task<ICommandResult> Handle(GetMobileDevicePolicyListQuery request, CancellationToken cancellationToken)
    {
        return new CommandResult(await _context.MobileDevicePolicyRepository.GetAllAsync(request, request.AgentId));
    }
}
