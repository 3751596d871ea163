/*
 * Fetches one physical inventory through the base single-item query handler. This class configures
 * it only by naming the repository to read from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventory.QueryHandlers;

public class GetPhysicalInventoryQueryHandler : GetQueryHandler<GetPhysicalInventoryQuery, Domain.Entities.PhysicalInventory.PhysicalInventory>
{

    public GetPhysicalInventoryQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// No includes are added, unlike the asset state handler, so related data loads only as the
    /// base handler and repository decide.
    /// </summary>
    protected override IReadDAORepository<Domain.Entities.PhysicalInventory.PhysicalInventory> GetReadDAORepository()
    {
        return _context.PhysicalInventoryRepository;
    }
}
