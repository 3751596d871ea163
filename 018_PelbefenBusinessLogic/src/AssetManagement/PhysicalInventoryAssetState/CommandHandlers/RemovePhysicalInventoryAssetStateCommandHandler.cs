/*
 * Deletes a physical inventory asset state through the base delete handler and supplies only the
 * asset state repository. No extra checks run before the base deletion.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventoryAssetState.CommandHandlers;

public class RemovePhysicalInventoryAssetStateCommandHandler : DeleteCommandHandler<RemovePhysicalInventoryAssetStateCommand, Domain.Entities.PhysicalInventory.PhysicalInventoryAssetState>
{
    public RemovePhysicalInventoryAssetStateCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// This is the same repository the create and list handlers use.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.PhysicalInventory.PhysicalInventoryAssetState> GetCRUDDAORepository()
    {
        return _context.PhysicalInventoryAssetStateRepository;
    }
}
