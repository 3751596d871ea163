/*
 * Reprices a product from its stock. The net price becomes the highest net price among the
 * product's inventory entries, plus an optional entry not yet stored. The gross price is derived
 * from that entry's VAT rate.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Domain.Entities.Warehouses;

namespace Pelbefen.BusinessLogic.Services.Warehouse
{
	public class WarehouseProductHandler
	{
		private readonly DAOContext context;
		private readonly ICallingUserService callingUserService;

		public WarehouseProductHandler(DAOContext context, ICallingUserService callingUserService)
		{
			this.context = context;
			this.callingUserService = callingUserService;
		}

		public async System.Threading.Tasks.Task<Product> HandleAsync(Product product, WarehouseInventory? newInventoryItem = null)
		{
			var inventoryItems = await this.context.WarehouseInventoryRepository.GetAllByProductIdsAsync(new List<System.Guid> { product.Id });

			if (newInventoryItem != null)
				inventoryItems.Add(newInventoryItem);

			// With no inventory entries, the product is returned unchanged and is not saved.
			if (inventoryItems.Count > 0)
			{
				var inventoryItem = inventoryItems.MaxBy(x => x.NetPrice)!;
				product.NetPrice = inventoryItem.NetPrice;
				// VATRate is a percentage: net 100 at rate 23 gives 100 × 1.23 = 123 gross.
				product.GrossPrice = product.NetPrice * (1 + ((decimal)inventoryItem.VATRate / 100));
				await this.context.ProductRepository.EditAsync(product);
			}

			return product;
		}
		public async System.Threading.Tasks.Task<Product> HandleAsync(System.Guid productId, WarehouseInventory? newInventoryItem = null)
		{
			// Uses the first product in the result, so the id is expected to match one.
			var products = await this.context.ProductRepository.GetAsync(productId);

			return await this.HandleAsync(products.Data[0], newInventoryItem);
		}

		public class Number<T>
		{
			public T Config { get; set; } = default!;
			public string Code { get; set; } = null!;
		}
	}
}
