/*
 * Moves warehouse document items between the Entity Framework set of item rows and the domain item
 * type. The base CRUD repository receives the context and mapper, and reads the set through
 * GetEntityRepository. GetAllForDocumentAsync queries one document's items that are not marked
 * removed, with each product's name translations loaded eagerly, and turns every row into a domain
 * object with EfToDo. DoToEf copies the other way, onto an EF instance the caller passes in.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Warehouses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class WarehouseDocumentItemDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.Warehouses.WarehouseDocumentItem, WarehouseDocumentItemEF>
    {

        public WarehouseDocumentItemDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        /// <summary>
        /// The base class and the query below both read rows through this set, so changing it
        /// changes every operation of this repository.
        /// </summary>
        protected override DbSet<WarehouseDocumentItemEF> GetEntityRepository()
        {
            return _context.WarehouseDocumentItem;
        }

        /// <summary>
        /// Returns a new list that holds one domain item per matching row, or an empty list when
        /// the document has no active items.
        /// </summary>
        public async Task<List<WarehouseDocumentItem>?> GetAllForDocumentAsync(Guid documentId)
        {
            var result = await GetEntityRepository()
                .Include(x => x.Product)
                .ThenInclude(x => x.Name)     // TranslationEF
                .ThenInclude(x => x.Entries)  // List<TranslationEntryEF>
                .Where(x => x.WarehouseDocumentId == documentId && x.RemovedDate == null)
                .ToListAsync();
            return new(result?.ConvertAll(p => EfToDo(p)));
        }

        /// <summary>
        /// Copies the scalar fields one by one and hands the related objects to the mapper.
        /// Navigations that the query did not load reach the mapper as whatever EF holds for them,
        /// which may be null.
        /// </summary>
        private Pelbefen.Domain.Entities.Warehouses.WarehouseDocumentItem EfToDo(WarehouseDocumentItemEF ef)
        {
            Pelbefen.Domain.Entities.Warehouses.WarehouseDocumentItem obj = new Pelbefen.Domain.Entities.Warehouses.WarehouseDocumentItem();
            obj.Id = ef.Id;
            obj.WarehouseDocumentId = ef.WarehouseDocumentId;
            obj.DocumentPositionNumber = ef.DocumentPositionNumber;
            obj.WarehouseDocument = mapper.Map<WarehouseDocument>(ef.WarehouseDocument);
            obj.ProductId = ef.ProductId;
            obj.Product = mapper.Map<Pelbefen.Domain.Entities.Products.Product>(ef.Product);
            
            // ProductTypeId and AssetTypeId are copied only when a product is loaded; otherwise
            // they keep their defaults.
            if (ef.Product != null)
            {
                obj.ProductTypeId = ef.Product.ProductTypeId;
                // ProductType is not in the Include chain of GetAllForDocumentAsync, so this value
                // stays null unless EF has loaded the product type some other way.
                obj.AssetTypeId = ef.Product.ProductType?.AssetTypeId;
            }
            
            obj.Quantity = ef.Quantity;
            obj.Unit = ef.Unit;
            obj.NetPrice = ef.NetPrice;
            obj.GrossPrice = ef.GrossPrice;
            obj.VATRate = ef.VATRate;
            obj.NetValue = ef.NetValue;
            obj.GrossValue = ef.GrossValue;
            obj.SerialNumbers = ef.SerialNumbers;
            obj.WarehouseInventoryId = ef.WarehouseInventoryId;
            obj.WarehouseInventoryLocationId = ef.WarehouseInventoryLocationId;
            obj.WarehouseInventoryLocation = mapper.Map<WarehouseInventoryLocation>(ef.WarehouseInventoryLocation);
            obj.TargetWarehouseInventoryLocationId = ef.TargetWarehouseInventoryLocationId;
            obj.TargetWarehouseInventoryLocation = mapper.Map<WarehouseInventoryLocation>(ef.TargetWarehouseInventoryLocation);
            obj.CreatedBy = ef.CreatedBy;
            obj.CreatedByUserId = ef.CreatedByUserId;
            obj.CreatedDate = ef.CreatedDate;
            obj.UpdatedBy = ef.UpdatedBy;
            obj.UpdatedByUserId = ef.UpdatedByUserId;
            obj.UpdatedDate = ef.UpdatedDate;
            obj.RemovedBy = ef.RemovedBy;
            obj.RemovedByUserId = ef.RemovedByUserId;
            obj.RemovedDate = ef.RemovedDate;
            return obj;
        }

        /// <summary>
        /// Writes into the given instance instead of creating one, so an entity the context already
        /// tracks is changed in place. Only the ids of the document and of both inventory locations
        /// are set here, not their navigation objects.
        /// </summary>
        private WarehouseDocumentItemEF DoToEf(Pelbefen.Domain.Entities.Warehouses.WarehouseDocumentItem _do, WarehouseDocumentItemEF ef)
        {
            ef.Id = _do.Id;
            ef.WarehouseDocumentId = _do.WarehouseDocumentId;
            ef.DocumentPositionNumber = _do.DocumentPositionNumber;
            ef.ProductId = _do.ProductId;
            // Product is the only navigation this method fills, by mapping the domain product to a
            // new EF product object.
            ef.Product = mapper.Map<ProductEF>(_do.Product);
            ef.Quantity = _do.Quantity;
            ef.Unit = _do.Unit;
            ef.NetPrice = _do.NetPrice;
            ef.GrossPrice = _do.GrossPrice;
            ef.VATRate = _do.VATRate;
            ef.NetValue = _do.NetValue;
            ef.GrossValue = _do.GrossValue;
            ef.SerialNumbers = _do.SerialNumbers;
            ef.WarehouseInventoryId = _do.WarehouseInventoryId;
            ef.WarehouseInventoryLocationId = _do.WarehouseInventoryLocationId;
            ef.TargetWarehouseInventoryLocationId = _do.TargetWarehouseInventoryLocationId;
            ef.CreatedBy = _do.CreatedBy;
            ef.CreatedByUserId = _do.CreatedByUserId;
            ef.CreatedDate = _do.CreatedDate;
            ef.UpdatedBy = _do.UpdatedBy;
            ef.UpdatedByUserId = _do.UpdatedByUserId;
            ef.UpdatedDate = _do.UpdatedDate;
            ef.RemovedBy = _do.RemovedBy;
            ef.RemovedByUserId = _do.RemovedByUserId;
            ef.RemovedDate = _do.RemovedDate;
            return ef;
        }
    }
}
