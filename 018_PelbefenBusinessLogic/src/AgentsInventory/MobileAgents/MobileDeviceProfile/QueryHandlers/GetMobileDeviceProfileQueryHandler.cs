/*
 * Fetches a single mobile device profile. Lookup and result building come from the GetQueryHandler
 * base, and this class only supplies the profile repository to read from.
 */
using AutoMapper;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.MobileDeviceProfile.QueryHandlers
{
    public class GetMobileDeviceProfileQueryHandler : GetQueryHandler<GetMobileDeviceProfileQuery, Domain.Entities.AgentsInventory.Mobile.MobileDeviceProfile>
    {
        public GetMobileDeviceProfileQueryHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {

        }

        /// <summary>
        /// The base handler calls this to choose where the query reads, so returning another
        /// repository changes which entities are found.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDeviceProfile> GetReadDAORepository()
        {
            return _context.MobileDeviceProfileRepository;
        }
    }
}
