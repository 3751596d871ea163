/*
 * Lists physical inventory sheet items with their asset, asset location, sheet header and asset
 * type name translations loaded. Handle registers those include paths on the request, then reads
 * all matching items from the sheet item repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventory.QueryHandlers;

public class GetPhysicalInventorySheetItemListQueryHandler : GetListQueryHandler<GetPhysicalInventorySheetItemListQuery, PhysicalInventorySheetItem>
{

    public GetPhysicalInventorySheetItemListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<PhysicalInventorySheetItem> GetReadDAORepository()
    {
        return _context.PhysicalInventorySheetItemRepository;
    }

    public override async Task<ICommandResult> Handle(GetPhysicalInventorySheetItemListQuery request, CancellationToken cancellationToken)
    {
        request.AddWith(nameof(PhysicalInventorySheetItem.Asset));
        request.AddWith(nameof(PhysicalInventorySheetItem.AssetLocationStructure));
        request.AddWith(nameof(PhysicalInventorySheetItem.PhysicalInventorySheetHeader));
        // Built with nameof, this yields "AssetType.Name.Entries", a three-level path that loads
        // the asset type, its name and the name's entries in one include.
        request.AddWith($"{nameof(PhysicalInventorySheetItem.AssetType)}.{nameof(PhysicalInventorySheetItem.AssetType.Name)}.{nameof(PhysicalInventorySheetItem.AssetType.Name.Entries)}");
        // The includes must be added first, because GetAllAsync receives this same request.
        return new CommandResult(await _context.PhysicalInventorySheetItemRepository.GetAllAsync(request));
    }
}
