/*
 * Deletes an asset vendor through the generic delete handler. The class supplies only the vendor
 * repository for the inherited logic.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.CMDB.AssetVendor.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.AssetVendor.Commands
{
    public class RemoveAssetVendorCommandHandler : DeleteCommandHandler<RemoveAssetVendorCommand, Domain.Entities.AssetManagement.Assets.AssetVendor>
    {
        public RemoveAssetVendorCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The inherited delete logic gets its repository only through this override.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.AssetVendor> GetCRUDDAORepository() => _context.AssetVendorRepository;

    }
}
