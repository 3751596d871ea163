/*
 * Serves the plain physical inventory list query through the base list handler. This class only
 * supplies the repository it reads from.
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

public class GetPhysicalInventoryListQueryHandler : GetListQueryHandler<GetPhysicalInventoryListQuery, Domain.Entities.PhysicalInventory.PhysicalInventory>
{

    public GetPhysicalInventoryListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// This is the same repository the grid list handler uses. The difference is in which method
    /// runs against it.
    /// </summary>
    protected override IReadDAORepository<Domain.Entities.PhysicalInventory.PhysicalInventory> GetReadDAORepository()
    {
        return _context.PhysicalInventoryRepository;
    }
}
