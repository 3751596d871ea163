/*
 * Fetches a single unique mobile device app. The lookup comes from GetQueryHandler, and this class
 * only supplies the unique-app repository it reads from.
 */
using AutoMapper;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.QueryHandlers
{
    public class GetUniqueMobileDeviceAppQueryHandler : GetQueryHandler<GetUniqueMobileDeviceAppQuery, UniqueMobileDeviceApp>
    {
        public GetUniqueMobileDeviceAppQueryHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {

        }

        protected override IReadDAORepository<UniqueMobileDeviceApp> GetReadDAORepository()
        {
            return _context.UniqueMobileDeviceAppRepository;
        }
    }
}
