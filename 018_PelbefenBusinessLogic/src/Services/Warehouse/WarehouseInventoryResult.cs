/*
 * Gathers the changes from one warehouse operation into four lists: current inventory entries,
 * history snapshots of replaced entries, location relations and movements. Old entries are turned
 * into history records as they are added. Relations and movements are built from document items by
 * factories that share this object's calling-user service. The lists start empty and grow only
 * through the Add methods or through changes to the returned lists; nothing here saves them.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.Warehouse
{
	public class WarehouseInventoryResult
	{
		private List<WarehouseInventory> currentItems;
		private List<WarehouseInventoryHistory> oldItems;
		private List<WarehouseInventoryRelation> relations;
		private List<WarehouseInventoryMovement> movements;

		private WarehouseInventoryHistoryFactory inventoryHistoryFactory;
		private WarehouseInventoryRelationFactory inventoryRelationFactory;
		private WarehouseInventoryMovementFactory inventoryMovementFactory;
		private readonly ICallingUserService callingUserService;

		/// <summary>
		/// The empty private setters ignore any value, so each property always exposes the list
		/// created in the constructor.
		/// </summary>
		public List<WarehouseInventory> CurrentItems { get => this.currentItems; private set { } }
		public List<WarehouseInventoryHistory> OldItems { get => this.oldItems; private set { } }
		public List<WarehouseInventoryRelation> Relations { get => this.relations; private set { } }
		public List<WarehouseInventoryMovement> Movements { get => this.movements; private set { } }

		public WarehouseInventoryResult(ICallingUserService callingUserService)
		{
			this.callingUserService = callingUserService;
			this.currentItems = new();
			this.oldItems = new();
			this.relations = new();
			this.movements = new();

			this.inventoryHistoryFactory = new();
			this.inventoryRelationFactory = new(callingUserService);
			this.inventoryMovementFactory = new(callingUserService);
		}

		public void AddCurrentItem(WarehouseInventory item)
		{
			this.currentItems.Add(item);
		}

		public void AddCurrentItems(List<WarehouseInventory> items)
		{
			this.currentItems.AddRange(items);
		}

		public void AddOldItem(WarehouseInventory item)
		{
			this.oldItems.Add(this.inventoryHistoryFactory.Create(item));
		}

		public void AddOldItems(List<WarehouseInventory> items)
		{
			this.oldItems.AddRange(items.ConvertAll(x => this.inventoryHistoryFactory.Create(x)));
		}

		public void AddRelation(WarehouseInventoryRelation item)
		{
			this.relations.Add(item);
		}

		/// <summary>
		/// Returns the new relation so the caller can keep working with it after it is recorded.
		/// </summary>
		public WarehouseInventoryRelation AddRelation(WarehouseInventory inventoryItem, WarehouseDocumentItem documentItem, bool targetLocation = false)
		{
			var result = this.inventoryRelationFactory.Create(inventoryItem, documentItem, targetLocation);
			this.relations.Add(result);

			return result;
		}

		public void AddMovement(WarehouseInventoryMovementType type, WarehouseDocumentItem item)
		{
			this.movements.Add(this.inventoryMovementFactory.Create(type, item));
		}
	}
}
