/*
 * Handles the delete command for asset attribute values through the generic delete handler. The
 * class adds no logic of its own and only tells the inherited code which repository to use.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.CMDB.AssetAttributeValue.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.AssetAttributeValue.CommandHandlers
{
    internal class DeleteAssetAttributeValueCommandHandler : DeleteCommandHandler<DeleteAssetAttributeValueCommand, Domain.Entities.AssetManagement.Assets.AssetAttributeValue>
    {
        public DeleteAssetAttributeValueCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        /// <summary>
        /// The inherited delete logic reaches storage only through this override, so the asset
        /// attribute value repository decides what is removed.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.AssetAttributeValue> GetCRUDDAORepository() => _context.AssetAttributeValueRepository;

    }
}
