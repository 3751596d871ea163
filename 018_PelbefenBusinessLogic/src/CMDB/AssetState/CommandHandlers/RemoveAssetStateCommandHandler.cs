using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.AssetState;
using Pelbefen.Web.DTO.CMDB.AssetState.Commands;

namespace Pelbefen.BusinessLogic.CMDB.AssetState.CommandHandlers;

/// <summary>
/// CI state remove command handler. Handles deletion of CI state through web API.
/// </summary>
public class RemoveAssetStateCommandHandler : DeleteCommandHandler<RemoveAssetStateCommand, Domain.Entities.CMDB.AssetState.AssetState>
{
    /// <summary>
    /// Constructor of RemoveAssetStateCommandHandler.
    /// </summary>
    /// <param name="context">Global DAO context.</param>
    /// <param name="mapper">Object type mapper.</param>
    public RemoveAssetStateCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <inheritdoc />
    protected override ICRUDDAORepository<Domain.Entities.CMDB.AssetState.AssetState> GetCRUDDAORepository() => _context.AssetStateRepository;
}
