/*
 * Reads and writes warehouse documents and their item lines through Entity Framework, converting
 * between the EF entities and the domain model with the hand-written EfToDo and DoToEf plus
 * AutoMapper for nested objects. Add and edit only change entities tracked by the shared context,
 * while EditDocumentStatus writes straight to the database. The list query drops soft-removed
 * documents and registers custom filter and sort expressions for the supplier, recipient, issue
 * and warehouse display columns. Other methods answer single-document questions such as status,
 * type, number and location validity, or build a printable protocol DTO that includes matching
 * assets.
 */
using AutoMapper;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Warehouse.Queries;
using Pelbefen.Web.DTO.Warehouse.Protocol;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{

    /// <summary>
    /// Document repository over the WarehouseDocument set, built on the shared CRUD base and using
    /// its _context and mapper fields.
    /// </summary>
    public class WarehouseDocumentDAORepository : CRUDDAORepository<Domain.Entities.Warehouses.WarehouseDocument, WarehouseDocumentEF>
    {
        public WarehouseDocumentDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<WarehouseDocumentEF> GetEntityRepository()
        {
            return _context.WarehouseDocument;
        }

        /// <summary>
        /// Takes no ordering, so the id is whichever document row the store returns first. When the
        /// table is empty, FirstOrDefaultAsync yields Guid.Empty, which is turned into null.
        /// </summary>
        public async Task<Guid?> GetFirstId()
        {
            var result = await _context.WarehouseDocument.Select(x => x.Id).FirstOrDefaultAsync();
            return result != Guid.Empty ? result : null;
        }

        /// <summary>
        /// Maps the domain document onto a fresh EF entity and marks it as added in the context;
        /// nothing is written to the database until the context is saved.
        /// </summary>
        public override Task AddAsync(Domain.Entities.Warehouses.WarehouseDocument dao)
        {
            var ef = DoToEf(dao, new WarehouseDocumentEF());
            return GetEntityRepository().AddAsync(ef).AsTask();
        }

        /// <summary>
        /// FindAsync returns a tracked entity, so overwriting its fields marks them as modified for
        /// the next save. If no document has this id, the method does nothing and reports nothing.
        /// </summary>
        public override async Task EditAsync(Domain.Entities.Warehouses.WarehouseDocument dao)
        {
            var ef = await GetEntityRepository().FindAsync(dao.Id);

            if (ef != null)
            {
                // Replaces the tracked item collection with newly mapped item entities, which is
                // why each one is checked against the store below. This runs one existence query
                // per item.
                DoToEf(dao, ef);
                // An item added in the form is new although the handler set its id: it is tracked
                // as added, not as a changed row that the store does not hold.
                foreach (var item in ef.WarehouseDocumentItems)
                    if (!await _context.Set<WarehouseDocumentItemEF>().AnyAsync(x => x.Id == item.Id))
                        _context.Entry(item).State = EntityState.Added;
            }
        }

        /// <summary>
        /// Also returns false when no document with this id exists.
        /// </summary>
        public Task<bool> IsConfirmed(Guid documentId)
        {
            return _context.WarehouseDocument.AnyAsync(x => x.Id == documentId && x.Status == WarehouseDocumentStatus.Confirmed);
        }

        /// <summary>
        /// ExecuteUpdateAsync runs a single UPDATE in the database at once, without the change
        /// tracker or SaveChanges. Entities already loaded in this context are not refreshed. The
        /// result is the number of affected rows: 1 for an existing id, 0 otherwise.
        /// </summary>
        public async Task<int> EditDocumentStatus(Guid documentId, WarehouseDocumentStatus status, Guid? identityId)
        {
            var rows = await _context.WarehouseDocument
                .Where(x => x.Id == documentId)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.Status, status)
                    .SetProperty(x => x.UpdatedDate, DateTime.UtcNow)
                    .SetProperty(x => x.UpdatedByUserId, identityId)
                );
            return rows;
        }

        /// <summary>
        /// A document passes when its warehouse has no inventory locations at all, or when every
        /// item names a location that belongs to the document's warehouse. For example, with
        /// locations A and B, items at A and B pass, while an item with no location or at a
        /// location of another warehouse fails. A document with no items passes.
        /// </summary>
        public async Task<bool> IsWarehouseLocationsCorrect(Guid documentId)
        {
            var warehouseLocations = new List<WarehouseInventoryLocationEF>();

            // Both reads use AsNoTracking because the data is only inspected and never saved.
            var document = await GetEntityRepository()
                .AsNoTracking()
                .Include("WarehouseDocumentItems")
                .Where(x => x.Id == documentId)
                .FirstOrDefaultAsync();

            warehouseLocations = await _context.WarehouseInventoryLocation
                .AsNoTracking()
                .Where(x => x.WarehouseId == document.WarehouseId)
                .ToListAsync();

            // With no locations defined for the warehouse, items are not checked at all, even
            // those that carry a location id.
            if (warehouseLocations.Count <= 0)
            {
                return true;
            }

            foreach (var item in document.WarehouseDocumentItems)
            {
                if (!item.WarehouseInventoryLocationId.HasValue)
                {
                    return false;
                }

                if (!warehouseLocations.Any(x => x.Id == item.WarehouseInventoryLocationId.Value))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Soft-removed documents, those with RemovedDate set, are never listed.
        /// </summary>
        public override async Task<DataAccessResult<Domain.Entities.Warehouses.WarehouseDocument>> GetAllAsync(DataQuery dataQuery)
        {
            var query = GetEntityRepository()
                .Where(x => !x.RemovedDate.HasValue);

            if (dataQuery is GetWarehouseDocumentListQuery typedQuery)
            {
                // Keeps only documents that have at least one item line for the requested product.
                if (typedQuery.ProductId != null)
                {
                    query = query.Where(x => x.WarehouseDocumentItems.Any(x => x.ProductId == typedQuery.ProductId));
                }
            }

            // Registers the custom filter and sort expressions for the computed display columns
            // and applies them to the request's DataSourceRequest before the base class runs the
            // prefiltered query.
            var builder = new DataFilterBuilder<WarehouseDocumentEF>();
            builder = ApplyDataSourceRequestFilter(builder);

            builder.BuildAndApply(dataQuery.DataSourceRequest);

            return await base.GetAllAsync(query, dataQuery);
        }
        /// <summary>
        /// Adds every navigation path needed for the detail view to the caller's dataQuery, so the
        /// passed query object is changed by this call.
        /// </summary>
        public override async Task<DataAccessResult<Domain.Entities.Warehouses.WarehouseDocument>> GetAsync(Guid id, DataQuery dataQuery)
        {
            dataQuery.AddWith("Warehouse.Name.Entries");
            dataQuery.AddWith("TargetWarehouse.Name.Entries");
            dataQuery.AddWith("Supplier");
            dataQuery.AddWith("Deliverer");
            dataQuery.AddWith("Recipient");
            dataQuery.AddWith($"WarehouseDocumentItems.{nameof(WarehouseDocumentItemEF.WarehouseDocument)}");
            dataQuery.AddWith($"WarehouseDocumentItems.{nameof(WarehouseDocumentItemEF.Product)}.{nameof(ProductEF.Name)}.{nameof(ProductEF.Name.Entries)}");
            dataQuery.AddWith($"WarehouseDocumentItems.{nameof(WarehouseDocumentItemEF.Product)}.{nameof(ProductEF.ProductType)}.{nameof(ProductEF.ProductType.Name)}.{nameof(ProductEF.ProductType.Name.Entries)}");
            dataQuery.AddWith($"WarehouseDocumentItems.{nameof(WarehouseDocumentItemEF.WarehouseInventoryLocation)}");
            dataQuery.AddWith($"WarehouseDocumentItems.{nameof(WarehouseDocumentItemEF.TargetWarehouseInventoryLocation)}");

            // FindAsync can return an entity already tracked by this context; the related data is
            // then loaded onto it by ApplyIncludesAsync.
            var entity = await GetEntityRepository().FindAsync(id);

            if (entity != null)
            {
                await ApplyIncludesAsync(entity, dataQuery);
            }

            // A missing id gives a result wrapping null, not an exception.
            var doResult = entity != null ? EfToDo(entity) : null;

            return new DataAccessResult<Domain.Entities.Warehouses.WarehouseDocument>(doResult);
        }
        /// <summary>
        /// Builds the whole protocol, items included, in one projected query. Warehouse and product
        /// names are taken from the name entry in the context's current user language. Afterwards,
        /// the assets matching each item's product and serial numbers are gathered into one list.
        /// </summary>
        public async Task<WarehouseDocumentProtocolDto> GetWarehouseDocumentProtocol(Guid documentId)
        {

            var result = await _context.WarehouseDocument.Where(x => x.Id == documentId).Select(y =>
            new WarehouseDocumentProtocolDto()
            {
                Id = y.Id,
                Type = y.Type,
                Number = y.Number,
                Description = y.Description,
                Status = y.Status,
                CreatedBy = y.CreatedBy,
                Warehouse = new Web.DTO.Warehouse.Protocol.WarehouseProtocolDto() { Name = y.Warehouse.Name.Entries.Where(x => x.LanguageCode == _context.UserLanguage).FirstOrDefault().Text },
                TargetWarehouse = new Web.DTO.Warehouse.Protocol.WarehouseProtocolDto() { Name = y.TargetWarehouse.Name.Entries.Where(x => x.LanguageCode == _context.UserLanguage).FirstOrDefault().Text },
                Supplier = new OrganizationProtocolDto()
                {
                    Name = y.Supplier.Name,
                    Description = y.Supplier.Description,
                    Code = y.Supplier.Code,
                    NIP = y.Supplier.NIP,
                    AddressCity = y.Supplier.AddressCity,
                    AddressStreet = y.Supplier.AddressStreet,
                    AddressZipCode = y.Supplier.AddressZipCode,
                },
                Deliverer = new PersonProtocolDto()
                {
                    FullName = y.Deliverer.FullName,
                },
                Recipient = new PersonProtocolDto()
                {
                    FullName = y.Recipient.FullName
                },
                DocumentDate = y.DocumentDate,
                InvoiceDate = y.InvoiceDate,
                InvoiceNo = y.InvoiceNo,
                ItemCount = y.ItemCount,
                NetValue = y.NetValue,
                GrossValue = y.GrossValue,
                WarehouseDocumentItems = y.WarehouseDocumentItems.Select(x => new WarehouseDocumentItemProtocolDto
                {
                    Id = x.Id,
                    WarehouseDocumentId = y.Id,
                    Product = new Web.DTO.CMDB.Protocol.ProductProtocolDto()
                    {
                        Id = x.ProductId,
                        Name = x.Product.Name.Entries.Where(x => x.LanguageCode == _context.UserLanguage).FirstOrDefault().Text,
                    },
                    Quantity = x.Quantity,
                    Unit = x.Unit,
                    NetPrice = x.NetPrice,
                    VATRate = x.VATRate,
                    GrossPrice = x.GrossPrice,
                    NetValue = x.NetValue,
                    GrossValue = x.GrossValue,
                    SerialNumbers = x.SerialNumbers,
                    WarehouseInventoryLocation = new Web.DTO.Warehouse.WarehouseInventoryLocationDto()
                    {
                        Name = x.WarehouseInventoryLocation.Name
                    },
                    TargetWarehouseInventoryLocation = new Web.DTO.Warehouse.WarehouseInventoryLocationDto()
                    {
                        Name = x.TargetWarehouseInventoryLocation.Name
                    }
                })
                .ToList()
            }).FirstOrDefaultAsync();

            result.Assets = [];
            foreach (var item in result.WarehouseDocumentItems)
            {
                // Items without a product id cannot be matched to assets and are skipped.
                if (item.Product?.Id == null)
                {
                    continue;
                }

                // Each asset lookup uses a repository that shares this context and mapper, so it
                // sees the same database session. Assets from all items are appended in item
                // order.
                var dao = new AssetDAORepository(_context, mapper);
                var ids = await dao.GetAssetIdsByProductIdAndSerialNoAsync(item.Product.Id, item.SerialNumbers);
                var test = await dao.GetAssetProtocolList(ids);
                result.Assets.AddRange(test);
            }
            return result;
        }

        /// <summary>
        /// For an unknown id this returns the default value of WarehouseDocumentType, because
        /// FirstOrDefaultAsync yields the enum's default.
        /// </summary>
        public async Task<WarehouseDocumentType> GetDocumentType(Guid documentId)
        {
            return await _context.WarehouseDocument
                .Where(x => x.Id == documentId)
                .Select(x => x.Type)
                .FirstOrDefaultAsync();
        }
        /// <summary>
        /// Returns null when no document has this id.
        /// </summary>
        public async Task<string> GetDocumentNumber(Guid documentId)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == documentId)
                .Select(x => x.Number)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Display names for supplier, deliverer, recipient and issue come from navigation
        /// properties read with ?., so any navigation that was not loaded gives a null name and not
        /// an exception. A null item collection stays null.
        /// </summary>
        private Domain.Entities.Warehouses.WarehouseDocument? EfToDo(WarehouseDocumentEF ef)
        {
            return new Domain.Entities.Warehouses.WarehouseDocument
            {
                Id = ef.Id,
                WarehouseId = ef.WarehouseId,
                Warehouse = mapper.Map<Domain.Entities.Warehouses.Warehouse>(ef.Warehouse),
                Type = ef.Type,
                Number = ef.Number,
                Description = ef.Description,
                Status = ef.Status,
                SupplierId = ef.SupplierId,
                SupplierName = ef.Supplier?.Name,
                DelivererId = ef.DelivererId,
                DelivererName = ef.Deliverer?.FullName,
                RecipientId = ef.RecipientId,
                RecipientName = ef.Recipient?.FullName,
                IssueId = ef.IssueId,
                IssueNumber = ef.Issue?.Number,
                DocumentDate = ef.DocumentDate,
                InvoiceDate = ef.InvoiceDate,
                InvoiceNo = ef.InvoiceNo,
                WarehouseDocumentItems = ef.WarehouseDocumentItems?.ConvertAll(x => mapper.Map<WarehouseDocumentItem>(x)),
                ItemCount = ef.ItemCount,
                NetValue = ef.NetValue,
                GrossValue = ef.GrossValue,
                TargetWarehouseId = ef.TargetWarehouseId,
                TargetWarehouse = mapper.Map<Domain.Entities.Warehouses.Warehouse>(ef.TargetWarehouse),
                CreatedBy = ef.CreatedBy,
                CreatedByUserId = ef.CreatedByUserId,
                CreatedDate = ef.CreatedDate,
                ApprovedBy = ef.ApprovedBy,
                ApprovedByUserId = ef.ApprovedByUserId,
                ApprovedDate = ef.ApprovedDate,
                UpdatedBy = ef.UpdatedBy,
                UpdatedByUserId = ef.UpdatedByUserId,
                UpdatedDate = ef.UpdatedDate,
                RemovedBy = ef.RemovedBy,
                RemovedByUserId = ef.RemovedByUserId,
                RemovedDate = ef.RemovedDate
            };
        }

        /// <summary>
        /// Copies the domain values onto the given entity and returns that same instance, so
        /// AddAsync and EditAsync share one mapping. Only foreign-key ids are written, never
        /// navigation objects, and display names such as SupplierName are not carried back.
        /// </summary>
        private WarehouseDocumentEF DoToEf(Domain.Entities.Warehouses.WarehouseDocument @do, WarehouseDocumentEF ef)
        {
            ef.Id = @do.Id;
            ef.WarehouseId = @do.WarehouseId;
            ef.Type = @do.Type;
            ef.Number = @do.Number;
            ef.Description = @do.Description;
            ef.Status = @do.Status;
            ef.SupplierId = @do.SupplierId;
            ef.DelivererId = @do.DelivererId;
            ef.RecipientId = @do.RecipientId;
            ef.IssueId = @do.IssueId;
            ef.DocumentDate = @do.DocumentDate;
            ef.InvoiceDate = @do.InvoiceDate;
            ef.InvoiceNo = @do.InvoiceNo;
            // ConvertAll is called on the domain list directly, so the domain document must carry
            // a non-null item list.
            ef.WarehouseDocumentItems = @do.WarehouseDocumentItems.ConvertAll(x => mapper.Map<WarehouseDocumentItemEF>(x));
            ef.ItemCount = @do.ItemCount;
            ef.NetValue = @do.NetValue;
            ef.GrossValue = @do.GrossValue;
            ef.TargetWarehouseId = @do.TargetWarehouseId;
            ef.CreatedBy = @do.CreatedBy;
            ef.CreatedByUserId = @do.CreatedByUserId;
            ef.CreatedDate = @do.CreatedDate;
            ef.ApprovedBy = @do.ApprovedBy;
            ef.ApprovedByUserId = @do.ApprovedByUserId;
            ef.ApprovedDate = @do.ApprovedDate;
            ef.UpdatedBy = @do.UpdatedBy;
            ef.UpdatedByUserId = @do.UpdatedByUserId;
            ef.UpdatedDate = @do.UpdatedDate;
            ef.RemovedBy = @do.RemovedBy;
            ef.RemovedByUserId = @do.RemovedByUserId;
            ef.RemovedDate = @do.RemovedDate;

            return ef;
        }

        private DataFilterBuilder<WarehouseDocumentEF> ApplyDataSourceRequestFilter(DataFilterBuilder<WarehouseDocumentEF> filterBuilder)
        {
            // Each filter upper-cases both the requested value and the column so matching ignores
            // case. The Contains operator yields the match, and any other operator yields its
            // negation. For example, the value "ab" becomes "AB" and matches a supplier named "Abc
            // Ltd".
            filterBuilder.AddFilterProvider(new(x =>
            {
                var val = (x.Value?.ToString() ?? "").ToUpper();

                if (x.Member == nameof(Domain.Entities.Warehouses.WarehouseDocument.SupplierName))
                {
                    if (x.Operator == FilterOperator.Contains)
                    {
                        // The supplier column holds either a supplier or a deliverer, so the
                        // filter matches on the supplier's name or the deliverer's display name,
                        // each only when its id is set.
                        return (y) => y.SupplierId.HasValue && y.Supplier.Name.ToUpper().Contains(val) || y.DelivererId.HasValue && y.Deliverer.DisplayName.ToUpper().Contains(val);
                    }

                    return (y) => !(y.SupplierId.HasValue && y.Supplier.Name.ToUpper().Contains(val) || y.DelivererId.HasValue && y.Deliverer.DisplayName.ToUpper().Contains(val));
                }

                if (x.Member == nameof(Domain.Entities.Warehouses.WarehouseDocument.RecipientName))
                {
                    if (x.Operator == FilterOperator.Contains)
                    {
                        return (y) => y.Recipient.DisplayName.ToUpper().Contains(val);
                    }

                    return (y) => !y.Recipient.DisplayName.ToUpper().Contains(val);
                }

                if (x.Member == nameof(Domain.Entities.Warehouses.WarehouseDocument.IssueNumber))
                {
                    if (x.Operator == FilterOperator.Contains)
                    {
                        return (y) => y.Issue.Number.ToUpper().Contains(val);
                    }

                    return (y) => !y.Issue.Number.ToUpper().Contains(val);
                }

                if (x.Member == nameof(Pelbefen.Web.DTO.Warehouse.WarehouseDocumentDto.WarehouseName))
                {
                    if (x.Operator == FilterOperator.Contains)
                    {
                        // Filters on the warehouse name entry in the user's language, using the
                        // same language lookup as the protocol query.
                        return (y) => y.Warehouse.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(val);
                    }


                    return (y) => !y.Warehouse.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(val);
                }

                // Returning null means this provider supplies no expression for any other member.
                return null;
            }));

            filterBuilder.AddSortProvider(new(x =>
            {
                if (x.Member == nameof(Domain.Entities.Warehouses.WarehouseDocument.SupplierName))
                {
                    // Matches the filter above: documents with a supplier sort by its name, and
                    // all others sort by the deliverer's display name.
                    return (y) => y.SupplierId.HasValue ? y.Supplier.Name : y.Deliverer.DisplayName;
                }
                else if (x.Member == nameof(Domain.Entities.Warehouses.WarehouseDocument.RecipientName))
                {
                    return (y) => y.Recipient.DisplayName;
                }
                else if (x.Member == nameof(Domain.Entities.Warehouses.WarehouseDocument.IssueNumber))
                {
                    return (y) => y.Issue.Number;
                }
                else if (x.Member == nameof(Pelbefen.Web.DTO.Warehouse.WarehouseDocumentDto.WarehouseName))
                {
                    return (y) => y.Warehouse.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text;
                }

                // Members without a custom sort also get null here, so no expression is supplied
                // for them.
                return null;
            }));

            return filterBuilder;
        }
    }
}
