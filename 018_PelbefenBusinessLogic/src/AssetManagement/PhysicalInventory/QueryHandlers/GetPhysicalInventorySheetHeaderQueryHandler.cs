/*
 * Returns a single physical inventory sheet header through the base single-item handler and names
 * only the sheet header repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventory.QueryHandlers;

public class GetPhysicalInventorySheetHeaderQueryHandler : GetQueryHandler<GetPhysicalInventorySheetHeaderQuery, PhysicalInventorySheetHeader>
{

    public GetPhysicalInventorySheetHeaderQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// The four links that the header list handler includes are not added here.
    /// </summary>
    protected override IReadDAORepository<PhysicalInventorySheetHeader> GetReadDAORepository()
    {
        return _context.PhysicalInventorySheetHeaderRepository;
    }
}
