/*
 * Posts approved warehouse documents to stock: it changes per-product inventory rows and their
 * per-location relation rows, records history and movements, and writes them all through the
 * shared DAOContext. HandleAsync and CancelDocumentAsync choose add, subtract or move logic by
 * document type, then call ApplyWarehouseChanges to send what has been gathered in the shared
 * result to the repositories. Adding stock uses weighted-average pricing; removing stock keeps the
 * unit price and recomputes value. The two AddDocuments overloads build approved Issue or Receipt
 * documents from assets and inventoried relations, save them, reload them with their items, post
 * them, and commit.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;

namespace Pelbefen.BusinessLogic.Services.Warehouse
{
    /// <summary>
    /// Holds one DAOContext for all its work and does not commit inside HandleAsync or
    /// CancelDocumentAsync, so a caller must call CommitAsync to persist the edits.
    /// </summary>
    public class WarehouseInventoryHandler
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Called once for each inventory row that ApplyWarehouseChanges stores.
        /// </summary>
        private readonly WarehouseProductHandler wearehouseProductHandler;
        /// <summary>
        /// Receives each movement that AddAll or RemoveAll recorded, as the last step of
        /// ApplyWarehouseChanges.
        /// </summary>
        private readonly WarehouseInventoryMovementHandler wearehouseInventoryMovementHandler;
        /// <summary>
        /// Used only by the AddDocuments overloads, after inventory has been posted for the
        /// reloaded document.
        /// </summary>
        private readonly WarehouseSerialNumberHandler warehouseSerialNumberHandler;

        /// <summary>
        /// Created once per handler; only the issuing AddDocuments replaces it for each warehouse.
        /// Every HandleAsync or CancelDocumentAsync call on the same instance adds to the same
        /// collections, and each ApplyWarehouseChanges call processes everything gathered so far.
        /// </summary>
        private WarehouseInventoryResult result;

        public WarehouseInventoryHandler(DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider)
        {
            this.context = context;
            // The localizer is resolved through the service provider rather than injected.
            // GetService returns null when nothing is registered, and the stock-limit messages in
            // ApplyWarehouseChanges depend on it.
            this.localizer = (IStringLocalizer<SharedResource>)serviceProvider.GetService(typeof(IStringLocalizer<SharedResource>));
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;

            // All three sub-handlers share this handler's context and calling user, so their
            // repository changes join the same unit of work.
            this.wearehouseProductHandler = new WarehouseProductHandler(context, callingUserService);
            this.wearehouseInventoryMovementHandler = new WarehouseInventoryMovementHandler(context, callingUserService);
            this.warehouseSerialNumberHandler = new WarehouseSerialNumberHandler(context, callingUserService);

            result = new WarehouseInventoryResult(callingUserService);
        }

        /// <summary>
        /// Reads and changes document items: each item processed gets its WarehouseInventoryId set
        /// to the inventory row it was posted to.
        /// </summary>
        public async Task<WarehouseInventoryResult> HandleAsync(WarehouseDocument document, List<WarehouseDocumentItem> documentItems)
        {
            // Drafts, pending documents and documents never saved (empty Id) return the current
            // result with no inventory or repository changes.
            if (document.Id == Guid.Empty || document.Status != WarehouseDocumentStatus.Approved)
            {
                return result;
            }

            // A document type with no case changes no stock, but ApplyWarehouseChanges still runs
            // over anything gathered earlier in the shared result.
            switch (document.Type)
            {
                case WarehouseDocumentType.Receipt:
                case WarehouseDocumentType.Write:
                    // Receipts and write-ins both increase stock in the document's own warehouse.
                    await AddAsync(document, documentItems);
                    break;
                case WarehouseDocumentType.Issue:
                    await SubtractAsync(document, documentItems);
                    break;
                case WarehouseDocumentType.Move:
                    await MoveAsync(document, documentItems);
                    break;
            }

            await ApplyWarehouseChanges();

            return result;
        }

        // --------------------- MAIN HANDLERS

        private async Task AddAsync(WarehouseDocument document, List<WarehouseDocumentItem> documentItems)
        {
            // An empty item list changes nothing and issues no queries.
            if (documentItems.Count == 0)
            {
                return;
            }

            List<WarehouseInventory> inventoryItems = await context.WarehouseInventoryRepository.GetAllByWarehouseAndProductIdsAsync(document.WarehouseId, documentItems.Select(x => x.ProductId).ToList());
            // Relations are fetched by the ids of the rows just loaded, so a product with no
            // inventory row has no relations here. AddAll then creates both.
            List<WarehouseInventoryRelation> inventoryLocations = await context.WarehouseInventoryRelationRepository.GetAllByInventoryIdsAsync(inventoryItems.Select(x => x.Id).ToList());

            AddAll(document.Warehouse, documentItems, inventoryItems, inventoryLocations);
        }

        /// <summary>
        /// Mirror of AddAsync that removes the items from the document's own warehouse.
        /// CancelDocumentAsync also uses it to reverse receipts and write-ins.
        /// </summary>
        private async Task SubtractAsync(WarehouseDocument document, List<WarehouseDocumentItem> documentItems)
        {
            if (documentItems.Count == 0)
            {
                return;
            }

            List<WarehouseInventory> inventoryItems = await context.WarehouseInventoryRepository.GetAllByWarehouseAndProductIdsAsync(document.WarehouseId, documentItems.Select(x => x.ProductId).ToList());
            List<WarehouseInventoryRelation> inventoryLocations = await context.WarehouseInventoryRelationRepository.GetAllByInventoryIdsAsync(inventoryItems.Select(x => x.Id).ToList());

            RemoveAll(document.Warehouse, inventoryItems, documentItems, inventoryLocations);
        }

        /// <summary>
        /// Removes the items from the source warehouse, then adds them to the target warehouse.
        /// TargetWarehouseId.Value throws InvalidOperationException when a Move document has no
        /// target warehouse.
        /// </summary>
        private async Task MoveAsync(WarehouseDocument document, List<WarehouseDocumentItem> documentItems)
        {
            if (documentItems.Count == 0)
            {
                return;
            }

            List<WarehouseInventory> w1InventoryItems = await context.WarehouseInventoryRepository.GetAllByWarehouseAndProductIdsAsync(document.WarehouseId, documentItems.Select(x => x.ProductId).ToList());
            List<WarehouseInventoryRelation> w1InventoryLocations = await context.WarehouseInventoryRelationRepository.GetAllByInventoryIdsAsync(w1InventoryItems.Select(x => x.Id).ToList());

            // The source is debited before the target is loaded. Both sides add to the same
            // result, so ApplyWarehouseChanges writes them together.
            RemoveAll(document.Warehouse, w1InventoryItems, documentItems, w1InventoryLocations);

            List<WarehouseInventory> w2InventoryItems = await context.WarehouseInventoryRepository.GetAllByWarehouseAndProductIdsAsync(document.TargetWarehouseId.Value, documentItems.Select(x => x.ProductId).ToList());
            List<WarehouseInventoryRelation> w2InventoryLocations = await context.WarehouseInventoryRelationRepository.GetAllByInventoryIdsAsync(w2InventoryItems.Select(x => x.Id).ToList());

            AddAll(document.TargetWarehouse, documentItems, w2InventoryItems, w2InventoryLocations);
        }

        /// <summary>
        /// Reverses MoveAsync: the items are taken out of the target warehouse first and then
        /// returned to the source warehouse.
        /// </summary>
        private async Task CancelMoveAsync(WarehouseDocument document, List<WarehouseDocumentItem> documentItems)
        {
            if (documentItems.Count == 0)
            {
                return;
            }

            List<WarehouseInventory> w1InventoryItems = await context.WarehouseInventoryRepository.GetAllByWarehouseAndProductIdsAsync(document.TargetWarehouseId.Value, documentItems.Select(x => x.ProductId).ToList());
            List<WarehouseInventoryRelation> w1InventoryLocations = await context.WarehouseInventoryRelationRepository.GetAllByInventoryIdsAsync(w1InventoryItems.Select(x => x.Id).ToList());

            RemoveAll(document.TargetWarehouse, w1InventoryItems, documentItems, w1InventoryLocations);

            List<WarehouseInventory> w2InventoryItems = await context.WarehouseInventoryRepository.GetAllByWarehouseAndProductIdsAsync(document.WarehouseId, documentItems.Select(x => x.ProductId).ToList());
            List<WarehouseInventoryRelation> w2InventoryLocations = await context.WarehouseInventoryRelationRepository.GetAllByInventoryIdsAsync(w2InventoryItems.Select(x => x.Id).ToList());

            AddAll(document.Warehouse, documentItems, w2InventoryItems, w2InventoryLocations);
        }

        /// <summary>
        /// Books each item as stock gained in the given warehouse. It updates every inventory row
        /// with the item's product, and, inside each row, every relation at the item's location. It
        /// records each touched row and relation in the result, then adds one Increase movement for
        /// each item.
        /// </summary>
        private void AddAll(Pelbefen.Domain.Entities.Warehouses.Warehouse warehouse, List<WarehouseDocumentItem> documentItems, List<WarehouseInventory> inventoryItems, List<WarehouseInventoryRelation> inventoryRelations)
        {
            foreach (WarehouseDocumentItem documentItem in documentItems)
            {
                bool exists = false;

                // Items with a target location are booked there; otherwise the item's own location
                // is used. For example, a move from location A to location B raises stock at B.
                Guid? locationId = documentItem.HasTargetLocation() ? documentItem.TargetWarehouseInventoryLocationId : documentItem.WarehouseInventoryLocationId;

                // The loop does not stop at the first match, so if several rows share the product,
                // each of them receives the full quantity. The item's WarehouseInventoryId ends up
                // pointing to the last one.
                foreach (WarehouseInventory inventoryItem in inventoryItems)
                {
                    if (inventoryItem.ProductId != documentItem.ProductId)
                    {
                        continue;
                    }

                    bool existsAndAdded = false;

                    foreach (WarehouseInventoryRelation relation in inventoryRelations)
                    {
                        if (inventoryItem.Id == relation.WarehouseInventoryId && relation.WarehouseInventoryLocationId == locationId)
                        {
                            existsAndAdded = true;

                            Add(documentItem, relation);
                            // A relation that already exists is changed in place and registered in
                            // the result, so ApplyWarehouseChanges edits it instead of inserting
                            // it.
                            result.AddRelation(relation);
                        }
                    }

                    // No relation exists for this row and location, so the result builds a new
                    // relation and it is then credited with the item's quantity.
                    if (!existsAndAdded)
                    {
                        WarehouseInventoryRelation relation = result.AddRelation(inventoryItem, documentItem, documentItem.HasTargetLocation());
                        Add(documentItem, relation);
                    }

                    exists = true;
                    // The row is logged as an old item before Add changes its quantity and prices.
                    result.AddOldItem(inventoryItem);
                    Add(documentItem, inventoryItem);
                    documentItem.WarehouseInventoryId = inventoryItem.Id;
                    result.AddCurrentItem(inventoryItem);
                }

                // The warehouse holds none of this product yet, so an unsaved row is built from
                // the item itself. Its Id is only assigned later, in ApplyWarehouseChanges.
                if (!exists)
                {
                    WarehouseInventory inventoryItem = create(warehouse, documentItem);
                    documentItem.WarehouseInventoryId = inventoryItem.Id;

                    WarehouseInventoryRelation relation = result.AddRelation(inventoryItem, documentItem, documentItem.HasTargetLocation());
                    // The new row already carries the item's quantity and value from create, so
                    // only the new relation goes through Add.
                    Add(documentItem, relation);

                    result.AddCurrentItem(inventoryItem);
                }

                result.AddMovement(WarehouseInventoryMovementType.Increase, documentItem);
            }
        }

        /// <summary>
        /// Books each item as stock lost, with the same matching as AddAll. Relations, however, are
        /// always matched on the item's own WarehouseInventoryLocationId, never on a target
        /// location. One Decrease movement is recorded for each item.
        /// </summary>
        private void RemoveAll(Pelbefen.Domain.Entities.Warehouses.Warehouse warehouse, List<WarehouseInventory> inventoryItems, List<WarehouseDocumentItem> documentItems, List<WarehouseInventoryRelation> inventoryRelations)
        {
            foreach (WarehouseDocumentItem documentItem in documentItems)
            {
                bool exists = false;

                foreach (WarehouseInventory inventoryItem in inventoryItems)
                {
                    if (inventoryItem.ProductId != documentItem.ProductId)
                    {
                        continue;
                    }

                    bool existsAndRemoved = false;

                    foreach (WarehouseInventoryRelation relation in inventoryRelations)
                    {
                        // Stock is taken from the location named on the item. For a relation-based
                        // issue item, that is the relation's location, copied in GetDocumentItem.
                        if (inventoryItem.Id == relation.WarehouseInventoryId && relation.WarehouseInventoryLocationId == documentItem.WarehouseInventoryLocationId)
                        {
                            existsAndRemoved = true;

                            Remove(relation, documentItem);
                            result.AddRelation(relation);
                        }
                    }

                    // If no relation holds the product at that location, a new one is built and
                    // decremented. Its on-hand quantity goes negative, and ApplyWarehouseChanges
                    // then rejects it.
                    if (!existsAndRemoved)
                    {
                        WarehouseInventoryRelation relation = result.AddRelation(inventoryItem, documentItem, false);
                        Remove(relation, documentItem);
                    }

                    exists = true;
                    result.AddOldItem(inventoryItem);
                    Remove(inventoryItem, documentItem);
                    documentItem.WarehouseInventoryId = inventoryItem.Id;
                    result.AddCurrentItem(inventoryItem);
                }

                // With no inventory row for the product, a row is built from the item, and its new
                // relation is decremented by the item's quantity.
                if (!exists)
                {
                    WarehouseInventory inventoryItem = create(warehouse, documentItem);
                    documentItem.WarehouseInventoryId = inventoryItem.Id;

                    WarehouseInventoryRelation relation = result.AddRelation(inventoryItem, documentItem, false);
                    Remove(relation, documentItem);

                    result.AddCurrentItem(inventoryItem);
                }

                result.AddMovement(WarehouseInventoryMovementType.Decrease, documentItem);
            }
        }

        // --------------------- HELPERS

        private void Add(WarehouseDocumentItem documentItem, WarehouseInventory inventoryItem)
        {
            // Zero or negative quantities leave the row untouched: no prices, values or serial
            // numbers change.
            if (documentItem.Quantity <= decimal.Zero)
            {
                return;
            }

            // The new quantity is the divisor for the average price, so it is computed before
            // QuantityOnHand is overwritten.
            decimal quantity = inventoryItem.QuantityOnHand + documentItem.Quantity;

            inventoryItem.NetPrice = (inventoryItem.NetValue + documentItem.NetValue) / quantity;
            inventoryItem.GrossPrice = inventoryItem.NetPrice * (decimal.One + (Convert.ToDecimal(inventoryItem.VATRate) / 100));
            inventoryItem.NetValue = quantity * inventoryItem.NetPrice;
            inventoryItem.GrossValue = inventoryItem.NetValue * (decimal.One + (Convert.ToDecimal(inventoryItem.VATRate) / 100));
            inventoryItem.QuantityOnHand = quantity;
            // Available quantity rises by the same amount but is kept separately from on-hand, so
            // any reserved difference between them remains.
            inventoryItem.QuantityAvailable += documentItem.Quantity;
            inventoryItem.SerialNumbers = WarehouseSerialNumberHelper.Add(inventoryItem.SerialNumbers, documentItem.SerialNumbers);
        }

        /// <summary>
        /// Same weighted-average update as the inventory overload, applied to a single location's
        /// relation.
        /// </summary>
        private void Add(WarehouseDocumentItem documentItem, WarehouseInventoryRelation inventoryRelation)
        {
            if (documentItem.Quantity <= decimal.Zero)
            {
                return;
            }

            decimal quantity = inventoryRelation.QuantityOnHand + documentItem.Quantity;

            inventoryRelation.NetPrice = (inventoryRelation.NetValue + documentItem.NetValue) / quantity;
            inventoryRelation.GrossPrice = inventoryRelation.NetPrice * (decimal.One + (Convert.ToDecimal(inventoryRelation.VATRate) / 100));
            inventoryRelation.NetValue = quantity * inventoryRelation.NetPrice;
            inventoryRelation.GrossValue = inventoryRelation.NetValue * (decimal.One + (Convert.ToDecimal(inventoryRelation.VATRate) / 100));
            inventoryRelation.QuantityOnHand = quantity;
            inventoryRelation.QuantityAvailable += documentItem.Quantity;
            inventoryRelation.SerialNumbers = WarehouseSerialNumberHelper.Add(inventoryRelation.SerialNumbers, documentItem.SerialNumbers);
        }

        /// <summary>
        /// Issue keeps the current unit price and revalues what is left. For example, 15 on hand at
        /// 10.6667 minus 3 leaves 12 on hand with a NetValue of about 128. The quantity is not
        /// checked against stock here, so it may go negative.
        /// </summary>
        private void Remove(WarehouseInventory inventoryItem, WarehouseDocumentItem documentItem)
        {
            if (documentItem.Quantity <= decimal.Zero)
            {
                return;
            }

            inventoryItem.QuantityOnHand -= documentItem.Quantity;
            inventoryItem.QuantityAvailable -= documentItem.Quantity;
            inventoryItem.NetValue = inventoryItem.QuantityOnHand * inventoryItem.NetPrice;
            inventoryItem.GrossValue = inventoryItem.NetValue * (decimal.One + (Convert.ToDecimal(inventoryItem.VATRate) / 100));
            inventoryItem.SerialNumbers = WarehouseSerialNumberHelper.Remove(inventoryItem.SerialNumbers, documentItem.SerialNumbers);
        }

        /// <summary>
        /// Location-level counterpart of the inventory Remove. A negative result is caught only
        /// when ApplyWarehouseChanges runs.
        /// </summary>
        private void Remove(WarehouseInventoryRelation inventoryRelation, WarehouseDocumentItem documentItem)
        {
            if (documentItem.Quantity <= decimal.Zero)
            {
                return;
            }

            inventoryRelation.QuantityOnHand -= documentItem.Quantity;
            inventoryRelation.QuantityAvailable -= documentItem.Quantity;
            inventoryRelation.NetValue = inventoryRelation.QuantityOnHand * inventoryRelation.NetPrice;
            inventoryRelation.GrossValue = inventoryRelation.NetValue * (decimal.One + (Convert.ToDecimal(inventoryRelation.VATRate) / 100));
            inventoryRelation.SerialNumbers = WarehouseSerialNumberHelper.Remove(inventoryRelation.SerialNumbers, documentItem.SerialNumbers);
        }

        /// <summary>
        /// Copies the item's quantity, unit, prices, VAT, values and serial numbers onto a new,
        /// unsaved inventory row for the warehouse. It sets no Id or audit fields;
        /// ApplyWarehouseChanges fills those.
        /// </summary>
        private WarehouseInventory create(Pelbefen.Domain.Entities.Warehouses.Warehouse warehouse, WarehouseDocumentItem documentItem)
        {
            WarehouseInventory inventoryItem = new WarehouseInventory();

            inventoryItem.WarehouseId = warehouse.Id;
            inventoryItem.ProductId = documentItem.ProductId;
            inventoryItem.QuantityOnHand = documentItem.Quantity;
            inventoryItem.QuantityAvailable = documentItem.Quantity;
            inventoryItem.Unit = documentItem.Unit;
            inventoryItem.NetPrice = documentItem.NetPrice;
            inventoryItem.GrossPrice = documentItem.GrossPrice;
            inventoryItem.VATRate = documentItem.VATRate;
            inventoryItem.NetValue = documentItem.NetValue;
            inventoryItem.GrossValue = documentItem.GrossValue;
            inventoryItem.SerialNumbers = documentItem.SerialNumbers;

            return inventoryItem;
        }

        /// <summary>
        /// Builds one approved Issue document for each warehouse that holds any of the requested
        /// assets or inventoried relations. Each document is saved, posted and committed on its
        /// own, so a failure in a later warehouse leaves earlier warehouses' documents and stock
        /// already committed.
        /// </summary>
        public async Task AddDocuments(IssueWarehouseGoodsCommand request)
        {
            List<Asset> assets = null;

            if (request.AssetIds != null && request.AssetIds.Count > 0)
            {
                // Assets are read without tracking. Only their warehouse, product, values, VAT,
                // location and serial number are copied into document items.
                assets = (await context.AssetRepository.GetAsNoTrackingAsync(request.AssetIds)).Data;
            }

            List<WarehouseInventoryRelation> inventoriedProducts = null;

            if (request.InventoriedProducts != null && request.InventoriedProducts.Count > 0) 
            {
                // The WarehouseInventory navigation is included because grouping by warehouse and
                // reading the product id both go through it.
                DataQuery dataQuery = new DataQuery().AddWith(nameof(WarehouseInventoryRelation.WarehouseInventory));

                inventoriedProducts = (await context.WarehouseInventoryRelationRepository
                    .GetAsync(request.InventoriedProducts.Select(x => x.Id).ToList(), dataQuery)).Data;
            }

            List<Guid> warehouseProductsWarehouseIds = (assets ?? new List<Asset>())
              .Where(x => x.WarehouseId != null)
              .Select(x => x.WarehouseId.Value).Distinct().ToList();


            List<Guid> warehouseInventoriedProductsWarehouseIds = (inventoriedProducts ?? new List<WarehouseInventoryRelation>()).Select(x => x.WarehouseInventory.WarehouseId).Distinct().ToList();

            // Union removes duplicates, so a warehouse that holds both assets and relations
            // receives a single document.
            var warehouses = warehouseProductsWarehouseIds.Union(warehouseInventoriedProductsWarehouseIds).ToList();

            foreach (Guid warehouseId in warehouses)
            {
                // A fresh result for each warehouse keeps one document's inventory, relations and
                // movements from being applied again with the next warehouse.
                result = new WarehouseInventoryResult(callingUserService);

                var inventoriedProductsDictionary = new Dictionary<WarehouseInventoryRelation, int>();
                (inventoriedProducts ?? new List<WarehouseInventoryRelation>()).Where(y => y.WarehouseInventory.WarehouseId == warehouseId).ToList().ForEach(y =>
                {
                    // Maps each loaded relation to the quantity requested for its id. That
                    // quantity sets both the item's quantity and the document's totals.
                    inventoriedProductsDictionary.Add(y, request.InventoriedProducts.Where(x => x.Id == y.Id).FirstOrDefault().Quantity);
                });


                List<Asset> _assets = (assets ?? new List<Asset>()).Where(x => x.WarehouseId == warehouseId).ToList();

                WarehouseDocument document = await GetDocument(WarehouseDocumentType.Issue, warehouseId, null, request.PersonId, request.IssueId, _assets ?? new List<Asset>(), inventoriedProductsDictionary);
                // The document must be saved and committed before posting, because posting works
                // on the reloaded copy with its stored items.
                await context.WarehouseDocumentRepository.AddAsync(document);

                if (request.IssueId != null)
                {
                    // When an issue is given, a link row ties it to the new document, timestamped
                    // in UTC.
                    await context.IssueRelationRepository.AddAsync(new IssueRelation()
                    {
                        IssueId = request.IssueId,
                        WarehouseDocumentId = document.Id,
                        CreatedDate = DateTime.UtcNow,
                    });
                }

                await context.CommitAsync();

                DataQuery dataQuery = new DataQuery().AddWith(nameof(WarehouseDocument.WarehouseDocumentItems));
                // Reloads the document with its items, so HandleAsync sees an Approved document
                // with a stored Id and persisted items.
                DataAccessResult<WarehouseDocument> dataAccessResult = await context.WarehouseDocumentRepository.GetAsync(document.Id, dataQuery);
                WarehouseDocument _document = dataAccessResult.Data.FirstOrDefault();

                try
                {
                    await HandleAsync(_document, _document.WarehouseDocumentItems);
                    // The serial-number handler receives the in-memory document together with the
                    // reloaded items.
                    await warehouseSerialNumberHandler.HandleAsync(document, _document.WarehouseDocumentItems);
                    await context.CommitAsync();
                }
                catch (Exception ex)
                {
                    // If posting fails, the committed document is set back to Pending, so it no
                    // longer counts as applied, and the exception is then rethrown.
                    await context.WarehouseDocumentRepository.EditDocumentStatus(document.Id, WarehouseDocumentStatus.Pending, callingUserService.IdentityId);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Creates one Receipt into request.WarehouseId for all the given assets and posts it the
        /// same way as the issuing overload. request.WarehouseId.Value throws when no warehouse is
        /// given. No status is reset here if posting fails.
        /// </summary>
        public async Task AddDocuments(List<Guid> assetIds, ReturnAssetCommand request)
        {
            List<Asset> assets = (await context.AssetRepository.GetAsNoTrackingAsync(assetIds)).Data;
            List<Guid> warehouseIds = new List<Guid>() { request.WarehouseId.Value };

            foreach (var warehouseId in warehouseIds)
            {
                // The request's location overrides each asset's own location on the receipt items.
                // No inventoried relations are received, so the dictionary is empty.
                WarehouseDocument document = await GetDocument(WarehouseDocumentType.Receipt, warehouseId, request.WarehouseLocationId, null, null, assets ?? new List<Asset>(), new Dictionary<WarehouseInventoryRelation, int>());
                await context.WarehouseDocumentRepository.AddAsync(document);
                await context.CommitAsync();

                DataQuery dataQuery = new DataQuery().AddWith(nameof(WarehouseDocument.WarehouseDocumentItems));
                DataAccessResult<WarehouseDocument> dataAccessResult = await context.WarehouseDocumentRepository.GetAsync(document.Id, dataQuery);
                WarehouseDocument _document = dataAccessResult.Data.FirstOrDefault();

                await HandleAsync(_document, _document.WarehouseDocumentItems);
                await warehouseSerialNumberHandler.HandleAsync(document, _document.WarehouseDocumentItems);
                await context.CommitAsync();
            }
        }

        /// <summary>
        /// Builds an approved document stamped with the calling user as creator, approver and
        /// updater. ItemCount counts each asset and each inventoried relation once; totals weigh
        /// relations by quantity.
        /// </summary>
        private async Task<WarehouseDocument> GetDocument(WarehouseDocumentType documentType, Guid warehouseId, Guid? warehouseLocationId, Guid? recipientId, Guid? issueId, List<Asset> assets, Dictionary<WarehouseInventoryRelation, int> inventoriedProducts)
        {
            // Generate receives the document after its warehouse and type are set, since both are
            // assigned just before the call.
            WarehouseDocumentNumberGenerator documentNumberGenerator = new WarehouseDocumentNumberGenerator(context);

            // One local timestamp is shared by the creation, approval and update fields.
            // DocumentDate keeps only the date part.
            DateTime createdDate = DateTime.Now;

            WarehouseDocument document = new WarehouseDocument();
            document.WarehouseId = warehouseId;
            document.Type = documentType;
            document.Number = await documentNumberGenerator.Generate(document);
            document.Status = WarehouseDocumentStatus.Approved;

            document.CreatedByUserId = callingUserService.IdentityId;
            document.CreatedDate = createdDate;
            document.ApprovedByUserId = callingUserService.IdentityId;
            document.ApprovedDate = createdDate;
            document.UpdatedByUserId = callingUserService.IdentityId;
            document.UpdatedDate = createdDate;

            document.GrossValue += (decimal)assets.Sum(x => x.PurchaseGrossValue);
            // Adds the relation's unit gross price times the requested quantity.
            document.GrossValue += inventoriedProducts.Sum(x => x.Key.GrossPrice * x.Value);

            // For example, two assets plus one relation issued with quantity 5 gives an ItemCount
            // of 3, while the relation's quantity of 5 counts fully in the totals.
            document.ItemCount = assets.Count + inventoriedProducts.Count;

            document.NetValue += (decimal)assets.Sum(x => x.PurchaseNetValue);
            document.NetValue += inventoriedProducts.Sum(x => x.Key.NetPrice * x.Value);

            document.DocumentDate = DateTime.Now.Date;

            document.RecipientId = recipientId;
            document.IssueId = issueId;

            document.WarehouseDocumentItems = new List<WarehouseDocumentItem>();

            foreach (Asset a in assets)
            {
                // Items are built with document.Id as it stands now, before the document has been
                // saved.
                WarehouseDocumentItem item = GetDocumentItem(a, document.Id, warehouseLocationId);
                document.WarehouseDocumentItems.Add(item);
            }

            foreach (KeyValuePair<WarehouseInventoryRelation, int> p in inventoriedProducts)
            {
                WarehouseDocumentItem item = GetDocumentItem(p.Key, document.Id, p.Value);
                document.WarehouseDocumentItems.Add(item);
            }

            return document;
        }

        /// <summary>
        /// Each asset becomes a one-unit item, so its unit prices equal its line values. A null
        /// purchase value becomes zero.
        /// </summary>
        private WarehouseDocumentItem GetDocumentItem(Asset a, Guid documentId, Guid? warehouseLocationId)
        {
            DateTime createdDate = DateTime.Now;

            WarehouseDocumentItem item = new WarehouseDocumentItem();

            item.WarehouseDocumentId = documentId;
            // An asset with no product leaves ProductId at its default, so stock is matched on
            // that default value.
            if (a.ProductId.HasValue)
            {
                item.ProductId = a.ProductId.Value;
            }
            item.Quantity = decimal.One;
            item.NetPrice = a.PurchaseNetValue == null ? decimal.Zero : (decimal)a.PurchaseNetValue;
            item.GrossPrice = a.PurchaseGrossValue == null ? decimal.Zero : (decimal)a.PurchaseGrossValue;
            item.NetValue = a.PurchaseNetValue == null ? decimal.Zero : (decimal)a.PurchaseNetValue;
            item.GrossValue = a.PurchaseGrossValue == null ? decimal.Zero : (decimal)a.PurchaseGrossValue;
            
            try
            {
                // PurchaseVAT is scaled by 100 and truncated to an integer before the enum cast,
                // so 0.25 becomes 25. A null PurchaseVAT makes .Value throw, and the empty catch
                // then leaves VATRate at its default.
                item.VATRate = (VATRate)(int)((float?)a.PurchaseVAT * 100f).Value;
            }
            catch
            {
            }

            item.CreatedByUserId = callingUserService.IdentityId;
            item.CreatedDate = createdDate;
            item.UpdatedByUserId = callingUserService.IdentityId;
            item.UpdatedDate = createdDate;
            
            // An explicit location, as sent by a return, takes priority; otherwise the asset's
            // recorded location is used.
            if (warehouseLocationId.HasValue)
            {
                item.WarehouseInventoryLocationId = warehouseLocationId;
            } 
            else
            {
                item.WarehouseInventoryLocationId = a.WarehouseInventoryLocationId;
            }

            // The asset's serial number becomes the item's serial numbers, which Add and Remove
            // merge into or take out of the stock rows.
            item.SerialNumbers = a.SerialNo;


            return item;
        }

        /// <summary>
        /// Issues the requested quantity from an existing relation at the relation's own unit
        /// prices and VAT.
        /// </summary>
        private WarehouseDocumentItem GetDocumentItem(WarehouseInventoryRelation p, Guid documentId, int quantity)
        {
            DateTime createdDate = DateTime.Now;

            WarehouseDocumentItem item = new WarehouseDocumentItem();

            item.WarehouseDocumentId = documentId;
            item.ProductId = p.WarehouseInventory.ProductId;
            // The line values are set to the unit prices times quantity.
            item.Quantity = quantity;
            item.NetPrice = p.NetPrice;
            item.GrossPrice = p.GrossPrice;
            item.NetValue = p.NetPrice * quantity;
            item.GrossValue = p.GrossPrice * quantity;

            try
            {
                item.VATRate = p.VATRate;
            }
            catch
            {
            }

            item.CreatedByUserId = callingUserService.IdentityId;
            item.CreatedDate = createdDate;
            item.UpdatedByUserId = callingUserService.IdentityId;
            item.UpdatedDate = createdDate;

            // Taking the relation's location means RemoveAll debits the same location that was
            // selected.
            item.WarehouseInventoryLocationId = p.WarehouseInventoryLocationId;

            return item;
        }

        /// <summary>
        /// Writes everything gathered in the shared result. Inventory rows come first, because new
        /// relations take their WarehouseInventoryId from the row's Id assigned here. History rows,
        /// relations and then movements follow. A negative on-hand quantity on any row or relation
        /// throws a localized exception. Records passed to the repositories before the throw are
        /// not committed here.
        /// </summary>
        private async Task ApplyWarehouseChanges()
        {
            foreach (WarehouseInventory inventoryItem in result.CurrentItems)
            {
                // An empty Id marks a row made by create: it gets a new Id and creation stamps,
                // and is inserted rather than edited.
                if (inventoryItem.Id == Guid.Empty)
                {
                    inventoryItem.Id = Guid.NewGuid();
                    inventoryItem.CreatedDate = DateTime.Now;
                    inventoryItem.CreatedByUserId = callingUserService.IdentityId;

                    if (inventoryItem.QuantityOnHand < decimal.Zero)
                    {
                        throw new Exception(localizer["It is not possible to issue more than in stock!"].Value);
                    }

                    await context.WarehouseInventoryRepository.AddAsync(inventoryItem);
                    // New rows pass the product id together with the row, while existing rows pass
                    // the Product navigation with null.
                    await wearehouseProductHandler.HandleAsync(inventoryItem.ProductId, inventoryItem);
                }
                else
                {
                    inventoryItem.UpdatedDate = DateTime.Now;
                    inventoryItem.UpdatedByUserId = callingUserService.IdentityId;

                    if (inventoryItem.QuantityOnHand < decimal.Zero)
                    {
                        throw new Exception(localizer["It is not possible to issue more than in stock!"].Value);
                    }

                    await context.WarehouseInventoryRepository.EditAsync(inventoryItem);
                    await wearehouseProductHandler.HandleAsync(inventoryItem.Product, null);
                }
            }

            foreach (WarehouseInventoryHistory inventoryHistoryItem in result.OldItems)
            {
                await context.WarehouseInventoryHistoryRepository.AddAsync(inventoryHistoryItem);
            }

            // Relations that already exist are edited again on every call, because the result
            // keeps everything gathered since it was created.
            foreach (WarehouseInventoryRelation inventoryLocationItem in result.Relations)
            {
                if (inventoryLocationItem.Id == Guid.Empty)
                {
                    inventoryLocationItem.Id = Guid.NewGuid();
                    // The foreign key is copied from the navigation after the inventory loop, so
                    // rows that are new in this same pass already have their Id.
                    inventoryLocationItem.WarehouseInventoryId = inventoryLocationItem.WarehouseInventory.Id;

                    if (inventoryLocationItem.QuantityOnHand < decimal.Zero)
                    {
                        throw new Exception(localizer["It is not possible to issue more than in stock!"].Value);
                    }

                    await context.WarehouseInventoryRelationRepository.AddAsync(inventoryLocationItem);
                }
                else
                {
                    inventoryLocationItem.UpdatedDate = DateTime.Now;
                    inventoryLocationItem.UpdatedByUserId = callingUserService.IdentityId;

                    if (inventoryLocationItem.QuantityOnHand < decimal.Zero)
                    {
                        throw new Exception(localizer["It is not possible to issue more than in stock!"].Value);
                    }

                    await context.WarehouseInventoryRelationRepository.EditAsync(inventoryLocationItem);
                }
            }

            foreach (WarehouseInventoryMovement inventoryMovement in result.Movements)
            {
                // Movements are handed over last, after all stock rows and relations have passed
                // the negative-quantity checks.
                await wearehouseInventoryMovementHandler.HandleAsync(inventoryMovement);
            }
        }

        /// <summary>
        /// Books the opposite of HandleAsync: receipts and write-ins are subtracted, issues are
        /// added back and moves are reversed. Unlike HandleAsync, it does not check the document's
        /// status or Id before changing stock.
        /// </summary>
        public async Task<WarehouseInventoryResult> CancelDocumentAsync(WarehouseDocument document, List<WarehouseDocumentItem> documentItems)
        {
            switch (document.Type)
            {
                case WarehouseDocumentType.Receipt:
                case WarehouseDocumentType.Write:
                    await SubtractAsync(document, documentItems);
                    break;
                case WarehouseDocumentType.Move:
                    await CancelMoveAsync(document, documentItems);
                    break;
                case WarehouseDocumentType.Issue:
                    await AddAsync(document, documentItems);
                    break;
            }

            await ApplyWarehouseChanges();

            return result;
        }
    }
}
