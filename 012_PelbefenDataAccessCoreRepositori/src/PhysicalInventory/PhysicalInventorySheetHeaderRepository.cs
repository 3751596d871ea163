using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.PhysicalInventory;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;

namespace Pelbefen.DataAccess.Core.Repositories.PhysicalInventory
{
    /// <summary>
    /// Repository for the sheets of a physical inventory; each sheet holds its items.
    /// </summary>
    public class PhysicalInventorySheetHeaderRepository(EntityContext context, IMapper mapper)
        : CRUDDAORepository<PhysicalInventorySheetHeader, PhysicalInventorySheetHeaderEF>(context, mapper)
    {
        protected override DbSet<PhysicalInventorySheetHeaderEF> GetEntityRepository()
        {
            return _context.PhysicalInventorySheetHeader;
        }

        /// <summary>
        /// Lists the sheets of one inventory when InventoryId is given, otherwise of all of them.
        /// </summary>
        public Task<DataAccessResult<PhysicalInventorySheetHeader>> GetAllAsync(GetPhysicalInventorySheetHeaderListQuery dataQuery)
        {
            IQueryable<PhysicalInventorySheetHeaderEF> query = GetEntityRepository();

            if (dataQuery.InventoryId.HasValue)
            {
                query = query.Where(x => x.PhysicalInventoryId == dataQuery.InventoryId.Value);
            }

            return base.GetAllAsync(query, dataQuery);
        }
    }
}
