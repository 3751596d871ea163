/*
 * Lists unique mobile device apps. Listing and result building are inherited from
 * GetListQueryHandler, and this class only names the repository that supplies the entities.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.QueryHandlers
{
    public class GetUniqueMobileDeviceAppListQueryHandler : GetListQueryHandler<GetUniqueMobileDeviceAppListQuery, UniqueMobileDeviceApp>
    {
        public GetUniqueMobileDeviceAppListQueryHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {

        }

        /// <summary>
        /// Called by the base list handler, so this choice decides which entities the list query
        /// reads.
        /// </summary>
        protected override IReadDAORepository<UniqueMobileDeviceApp> GetReadDAORepository()
        {
            return _context.UniqueMobileDeviceAppRepository;
        }
    }
}
