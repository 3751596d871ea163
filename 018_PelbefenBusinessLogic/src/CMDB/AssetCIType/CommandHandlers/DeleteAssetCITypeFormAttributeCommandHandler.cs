using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.Commands;

namespace Pelbefen.BusinessLogic.CMDB.AssetCIType.CommandHandlers;

/// <summary>
/// Takes one attribute off a CI type's form by id through the shared delete handler.
/// </summary>
public class DeleteAssetCITypeFormAttributeCommandHandler(DAOContext context, IMapper mapper) : DeleteCommandHandler<DeleteAssetCITypeFormAttributeCommand, AssetCITypeFormAttribute>(context, mapper)
{
    protected override ICRUDDAORepository<AssetCITypeFormAttribute> GetCRUDDAORepository() => _context.AssetCITypeFormAttributeRepository;
}
