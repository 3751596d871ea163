/*
 * Loads one physical inventory asset state by id and asks the read repository to bring in its Name
 * and that name's Entries as well.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventory.QueryHandlers;

public class GetPhysicalInventoryAssetStateQueryHandler : GetQueryHandler<GetPhysicalInventoryAssetStateQuery, Domain.Entities.PhysicalInventory.PhysicalInventoryAssetState>
{
    public GetPhysicalInventoryAssetStateQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.PhysicalInventory.PhysicalInventoryAssetState> GetReadDAORepository()
    {
        return _context.PhysicalInventoryAssetStateRepository;
    }

    public override async Task<ICommandResult> Handle(GetPhysicalInventoryAssetStateQuery request, CancellationToken cancellationToken)
    {
        // Builds the include path "Name.Entries" so the translations of the state's name come back
        // with it. AddWith changes the request object itself before GetAsync receives it.
        request.AddWith(nameof(Domain.Entities.PhysicalInventory.PhysicalInventoryAssetState.Name) + ".Entries");
        // The request is passed along with the id so the repository sees the include added above.
        return new CommandResult(await GetReadDAORepository().GetAsync(request.Id, request));
    }
}
