/*
 * Answers the grid list query for physical inventories by handing the whole request to the
 * repository's grid-specific method instead of the base list handling.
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

public class GetPhysicalInventoryForGridListQueryHandler : GetListQueryHandler<GetPhysicalInventoryForGridListQuery, Domain.Entities.PhysicalInventory.PhysicalInventory>
{

    public GetPhysicalInventoryForGridListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.PhysicalInventory.PhysicalInventory> GetReadDAORepository()
    {
        return _context.PhysicalInventoryRepository;
    }

    public override async Task<ICommandResult> Handle(GetPhysicalInventoryForGridListQuery request, CancellationToken cancellationToken)
    {
        // The request goes through unchanged, so GetAllForGridAsync interprets whatever options it
        // carries. No includes are added here.
        return new CommandResult(await _context.PhysicalInventoryRepository.GetAllForGridAsync(request));
    }
}
