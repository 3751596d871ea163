/*
 * Handles the create command for asset attribute values by reusing the generic create handler; the
 * only behaviour added here is choosing which repository the inherited create logic works against.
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
    public class CreateAssetAttributeValueCommandHandler : CreateCommandHandler<CreateAssetAttributeValueCommand, Domain.Entities.AssetManagement.Assets.AssetAttributeValue>
    {
        public CreateAssetAttributeValueCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        /// <summary>
        /// The inherited handler gets its repository only through this override, so returning a
        /// different repository changes where created records go.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.AssetAttributeValue> GetCRUDDAORepository() => _context.AssetAttributeValueRepository;

    }
}
