/*
 * Persists warehouse inventory history records by converting domain objects into EF entities on
 * the context's history set. Adding maps onto a fresh entity and hands it to the set. Editing
 * looks up the entity by Id and overwrites its fields in place. In both cases EF Core writes the
 * changes only when the context is saved.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Domain.Entities.Warehouses;
using System;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class WarehouseInventoryHistoryDAORepository : CRUDDAORepository<WarehouseInventoryHistory, WarehouseInventoryHistoryEF>
    {
        public WarehouseInventoryHistoryDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Both writes below go through this set, the context's WarehouseInventoryHistory table.
        /// </summary>
        protected override DbSet<WarehouseInventoryHistoryEF> GetEntityRepository()
        {
            return _context.WarehouseInventoryHistory;
        }

        public override Task AddAsync(WarehouseInventoryHistory dao)
        {
            // The mapper fills a new entity. AddAsync only marks it Added in the change tracker,
            // so nothing reaches the database until the context is saved.
            var ef = DoToEf(dao, new WarehouseInventoryHistoryEF());
            return GetEntityRepository().AddAsync(ef).AsTask();
        }

        public override async Task EditAsync(WarehouseInventoryHistory dao)
        {
            // FindAsync returns an entity the context already tracks, or else queries by key. An
            // unknown Id yields null and the edit is silently skipped.
            var ef = await GetEntityRepository().FindAsync(dao.Id);
            if (ef != null)
            {
                // Overwriting the tracked instance lets change tracking detect the modified
                // columns, so no Update call is needed.
                DoToEf(dao, ef);
            }
        }

        // --- Mappers ---

        private WarehouseInventoryHistory EfToDo(WarehouseInventoryHistoryEF ef)
        {
            // The nested Warehouse and Product go through AutoMapper, and every other field is
            // copied one to one.
            return new WarehouseInventoryHistory
            {
                Id = ef.Id,
                WarehouseInventoryId = ef.WarehouseInventoryId,
                WarehouseId = ef.WarehouseId,
                Warehouse = mapper.Map<Warehouse>(ef.Warehouse),
                ProductId = ef.ProductId,
                Product = mapper.Map<Product>(ef.Product),
                QuantityOnHand = ef.QuantityOnHand,
                QuantityReserved = ef.QuantityReserved,
                QuantityAvailable = ef.QuantityAvailable,
                Unit = ef.Unit,
                NetPrice = ef.NetPrice,
                GrossPrice = ef.GrossPrice,
                VATRate = ef.VATRate,
                NetValue = ef.NetValue,
                GrossValue = ef.GrossValue,
                SerialNumbers = ef.SerialNumbers,
                CreatedBy = ef.CreatedBy,
                CreatedByUserId = ef.CreatedByUserId,
                CreatedDate = ef.CreatedDate
            };
        }

        private WarehouseInventoryHistoryEF DoToEf(WarehouseInventoryHistory _do, WarehouseInventoryHistoryEF ef)
        {
            // Only key, foreign-key and value columns are copied. The Warehouse and Product
            // navigations are left unset, so the relations rest on WarehouseId and ProductId
            // alone.
            ef.Id = _do.Id;
            ef.WarehouseInventoryId = _do.WarehouseInventoryId;
            ef.WarehouseId = _do.WarehouseId;
            ef.ProductId = _do.ProductId;

            ef.QuantityOnHand = _do.QuantityOnHand;
            ef.QuantityReserved = _do.QuantityReserved;
            ef.QuantityAvailable = _do.QuantityAvailable;
            ef.Unit = _do.Unit;
            ef.NetPrice = _do.NetPrice;
            ef.GrossPrice = _do.GrossPrice;
            ef.VATRate = _do.VATRate;
            ef.NetValue = _do.NetValue;
            ef.GrossValue = _do.GrossValue;
            ef.SerialNumbers = _do.SerialNumbers;

            ef.CreatedBy = _do.CreatedBy;
            ef.CreatedByUserId = _do.CreatedByUserId;
            ef.CreatedDate = _do.CreatedDate;

            // The instance passed in is the one returned, which lets AddAsync create and fill the
            // entity in one expression.
            return ef;
        }
    }
}
