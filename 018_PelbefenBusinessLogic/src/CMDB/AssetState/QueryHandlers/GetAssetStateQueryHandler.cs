using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.AssetState;
using Pelbefen.Web.DTO.CMDB.AssetState.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Task = System.Threading.Tasks.Task;

namespace Pelbefen.BusinessLogic.CMDB.AssetState.QueryHandlers;

/// <summary>
/// CI state Query handler. Handles retrieval of CI state through web API.
/// </summary>
public class GetAssetStateQueryHandler : GetQueryHandler<GetAssetStateQuery, Domain.Entities.CMDB.AssetState.AssetState>
{
    /// <summary>
    /// Constructor of GetAssetStateQueryHandler.
    /// </summary>
    /// <param name="context">Global DAO context.</param>
    /// <param name="mapper">Object type mapper.</param>
    public GetAssetStateQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <inheritdoc />
    protected override IReadDAORepository<Domain.Entities.CMDB.AssetState.AssetState> GetReadDAORepository() => _context.AssetStateRepository;

    /// <inheritdoc />
    public override async Task<ICommandResult> Handle(GetAssetStateQuery request, CancellationToken cancellationToken)
    {
        // Name.Entries is included so the returned state carries its translation entries along
        // with the name reference.
        request.AddWith("Name.Entries");
        // The request also serves as the query options for GetAsync, so the include added above
        // travels with it.
        return new CommandResult(await GetReadDAORepository().GetAsync(request.Id, request));
    }
}
