/*
 * Returns the mobile device profiles for a list query. Handle bypasses the generic list flow of
 * GetListQueryHandler and calls the repository's two-argument GetAllAsync, passing the whole query
 * object together with the AgentId it carries.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.MobileDeviceProfile.QueryHandlers
{
    public class GetMobileDeviceProfileListQueryHandler : GetListQueryHandler<GetMobileDeviceProfileListQuery, Domain.Entities.AgentsInventory.Mobile.MobileDeviceProfile>
    {
        public GetMobileDeviceProfileListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {

        }

        protected override IReadDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDeviceProfile> GetReadDAORepository()
        {
            return _context.MobileDeviceProfileRepository;
        }

        public override async Task<ICommandResult> Handle(GetMobileDeviceProfileListQuery request, CancellationToken cancellationToken)
        {
            // The repository's answer is wrapped unchanged in a CommandResult. The injected mapper
            // is not applied here, and any exception from the repository reaches the caller.
            return new CommandResult(await _context.MobileDeviceProfileRepository.GetAllAsync(request, request.AgentId));
        }
    }
}
