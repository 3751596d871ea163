/*
 * Lists physical inventory sheet headers together with their location structure, parent inventory,
 * team definition and worker. Handle adds those four navigation names to the request and then asks
 * the sheet header repository for all matching rows.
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

public class GetPhysicalInventorySheetHeaderListQueryHandler : GetListQueryHandler<GetPhysicalInventorySheetHeaderListQuery, PhysicalInventorySheetHeader>
{

    public GetPhysicalInventorySheetHeaderListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<PhysicalInventorySheetHeader> GetReadDAORepository()
    {
        return _context.PhysicalInventorySheetHeaderRepository;
    }

    public override async Task<ICommandResult> Handle(GetPhysicalInventorySheetHeaderListQuery request, CancellationToken cancellationToken)
    {
        // Each AddWith mutates the request in place, so the includes must be added before
        // GetAllAsync reads it. nameof keeps the strings in step with property renames.
        request.AddWith(nameof(PhysicalInventorySheetHeader.LocationStructure));
        request.AddWith(nameof(PhysicalInventorySheetHeader.PhysicalInventory));
        request.AddWith(nameof(PhysicalInventorySheetHeader.PhysicalInventoryTeamDefinition));
        request.AddWith(nameof(PhysicalInventorySheetHeader.Worker));
        // The entities are wrapped as returned, with no DTO mapping.
        return new CommandResult(await _context.PhysicalInventorySheetHeaderRepository.GetAllAsync(request));
    }
}
