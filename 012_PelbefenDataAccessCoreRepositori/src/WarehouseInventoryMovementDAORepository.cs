/*
 * Translates warehouse inventory movements between the domain model and the Entity Framework
 * entity over the context's WarehouseInventoryMovement set. Add and edit funnel the domain object
 * through DoToEf onto a new or tracked entity. The query path loads entities and turns each back
 * with EfToDo. Neither write method saves; changes reach the database when the context saves.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class WarehouseInventoryMovementDAORepository : CRUDDAORepository<WarehouseInventoryMovement, WarehouseInventoryMovementEF>
    {
        public WarehouseInventoryMovementDAORepository(EntityContext context, AutoMapper.IMapper mapper) : base(context, mapper) {}


        protected override DbSet<WarehouseInventoryMovementEF> GetEntityRepository()
        {
            return _context.WarehouseInventoryMovement;
        }

        public override Task AddAsync(WarehouseInventoryMovement dao)
        {
            // A fresh entity receives every mapped scalar, including Id, so the key comes from the
            // domain object.
            var ef = DoToEf(dao, new WarehouseInventoryMovementEF());
            // EF Core's AddAsync only starts tracking the entity as Added; the insert happens on a
            // later save.
            return GetEntityRepository().AddAsync(ef).AsTask();
        }

        public override async Task EditAsync(WarehouseInventoryMovement dao)
        {
            // FindAsync returns a tracked instance, so overwriting its properties is enough for
            // the change tracker to record an update. When no row has this Id, the method ends
            // silently with no change.
            var efObj = await GetEntityRepository().FindAsync(dao.Id);
            if (efObj is not null)
                DoToEf(dao, efObj);
        }

        public async Task<List<WarehouseInventoryMovement>> GetAllByWarehouseAndProductAsync(Guid warehouseId, Guid productId, WarehouseInventoryMovementType type)
        {
            var items = await GetEntityRepository()
                .Include(x => x.Product)
                .Where(x => x.WarehouseId == warehouseId && x.ProductId == productId && x.Type.HasFlag(type) && x.QuantityAvailable > 0)
                .OrderBy(x => x.CreatedDate)
                .ToListAsync();

            return items.ConvertAll(EfToDo);
        }

        private WarehouseInventoryMovement EfToDo(WarehouseInventoryMovementEF ef)
        {
            var _do = new WarehouseInventoryMovement
            {
                Id = ef.Id,
                WarehouseDocumentItemId = ef.WarehouseDocumentItemId,
                Type = ef.Type,
                WarehouseId = ef.WarehouseId,
                Warehouse = mapper.Map<Warehouse>(ef.Warehouse),
                ProductId = ef.ProductId,
                Product = mapper.Map<Domain.Entities.Products.Product>(ef.Product),
                QuantityIncoming = ef.QuantityIncoming,
                QuantityOutgoing = ef.QuantityOutgoing,
                QuantityAvailable = ef.QuantityAvailable,
                Unit = ef.Unit,
                NetPrice = ef.NetPrice,
                GrossPrice = ef.GrossPrice,
                VATRate = ef.VATRate,
                NetValue = ef.NetValue,
                GrossValue = ef.GrossValue,
                SerialNumbersIncoming = ef.SerialNumbersIncoming,
                SerialNumbersOutgoing = ef.SerialNumbersOutgoing,
                CreatedBy = ef.CreatedBy,
                CreatedByUserId = ef.CreatedByUserId,
                CreatedDate = ef.CreatedDate,
                UpdatedBy = ef.UpdatedBy,
                UpdatedByUserId = ef.UpdatedByUserId,
                UpdatedDate = ef.UpdatedDate
            };

            return _do;
        }

        private WarehouseInventoryMovementEF DoToEf(WarehouseInventoryMovement _do, WarehouseInventoryMovementEF ef)
        {
            // Only foreign keys are written, never the Warehouse or Product navigations, so
            // related rows are linked by Id and left untouched.
            ef.Id = _do.Id;
            ef.WarehouseDocumentItemId = _do.WarehouseDocumentItemId;
            ef.Type = _do.Type;
            ef.WarehouseId = _do.WarehouseId;
            ef.ProductId = _do.ProductId;
            ef.QuantityIncoming = _do.QuantityIncoming;
            ef.QuantityOutgoing = _do.QuantityOutgoing;
            ef.QuantityAvailable = _do.QuantityAvailable;
            ef.Unit = _do.Unit;
            ef.NetPrice = _do.NetPrice;
            ef.GrossPrice = _do.GrossPrice;
            ef.VATRate = _do.VATRate;
            ef.NetValue = _do.NetValue;
            ef.GrossValue = _do.GrossValue;
            ef.SerialNumbersIncoming = _do.SerialNumbersIncoming;
            ef.SerialNumbersOutgoing = _do.SerialNumbersOutgoing;
            ef.CreatedBy = _do.CreatedBy;
            ef.CreatedByUserId = _do.CreatedByUserId;
            ef.CreatedDate = _do.CreatedDate;
            ef.UpdatedBy = _do.UpdatedBy;
            ef.UpdatedByUserId = _do.UpdatedByUserId;
            ef.UpdatedDate = _do.UpdatedDate;

            return ef;
        }
    }
}
