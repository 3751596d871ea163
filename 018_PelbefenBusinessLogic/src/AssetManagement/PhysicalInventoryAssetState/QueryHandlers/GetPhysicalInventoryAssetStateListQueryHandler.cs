/*
 * Lists physical inventory asset states as DTOs that also carry the name text in the current
 * user's language. Handle adds the Name.Entries include, reads all states, then converts each
 * entity with AutoMapper and fills NameTranslated from the loaded entries.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventoryAssetState.QueryHandlers;

public class GetPhysicalInventoryAssetStateListQueryHandler : GetListQueryHandler<GetPhysicalInventoryAssetStateListQuery, Domain.Entities.PhysicalInventory.PhysicalInventoryAssetState>
{
    public GetPhysicalInventoryAssetStateListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.PhysicalInventory.PhysicalInventoryAssetState> GetReadDAORepository()
    {
        return _context.PhysicalInventoryAssetStateRepository;
    }

    public override async Task<ICommandResult> Handle(GetPhysicalInventoryAssetStateListQuery request, CancellationToken cancellationToken)
    {
        // Requests the name's entries so that GetText below has translations to read.
        request.AddWith(nameof(Domain.Entities.PhysicalInventory.PhysicalInventoryAssetState.Name) + ".Entries");
        return new CommandResult((await GetReadDAORepository().GetAllAsync(request))
            .Convert(x =>
            {
                var mapped = mapper.Map<PhysicalInventoryAssetStateDto>(x);
                // NameTranslated is set after mapping, so it replaces whatever the mapper put
                // there. A state with no Name gets null.
                mapped.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                return mapped;
            }));
    }
}
