/*
 * Records an inventory movement. For an outgoing one, it first draws the quantity down from the
 * incoming movements of the same warehouse and product, in the order the repository returns them,
 * and splits the outgoing serial-number lines across them. Each incoming it visits is saved, and
 * then the movement itself is added.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.Warehouse
{
	public class WarehouseInventoryMovementHandler
	{
		private readonly DAOContext context;
		private readonly ICallingUserService callingUserService;

		public WarehouseInventoryMovementHandler(DAOContext context, ICallingUserService callingUserService)
		{
			this.context = context;
			this.callingUserService = callingUserService;
		}

		public async System.Threading.Tasks.Task HandleAsync(WarehouseInventoryMovement movement)
		{
			if (movement.Type == WarehouseInventoryMovementType.Outgoing)
			{
				var incomings = await context.WarehouseInventoryMovementRepository
					.GetAllByWarehouseAndProductAsync(movement.WarehouseId, movement.ProductId, WarehouseInventoryMovementType.Incoming);

				var left = movement.QuantityOutgoing;
				var lines = Pelbefen.BusinessLogic.Services.Warehouse.WarehouseSerialNumberHelper.Split(movement.SerialNumbersOutgoing);

				foreach (var incoming in incomings)
				{
					// Worked example: 5 go out against incomings with 3 and 4 available. The first
					// gives all 3 and the first 3 serial lines, leaving 2. The second drops to 2
					// available and takes the remaining lines.
					if (left <= 0) break;

					if (incoming.QuantityAvailable >= left)
					{
						incoming.QuantityAvailable -= left;
						incoming.QuantityOutgoing += left;
						incoming.SerialNumbersOutgoing = System.String.Join(System.Environment.NewLine, lines);
						left = 0;
					}

					if (incoming.QuantityAvailable < left)
					{
						var rest = left - incoming.QuantityAvailable;
						incoming.QuantityAvailable -= left - rest;
						incoming.QuantityOutgoing += left - rest;
						incoming.SerialNumbersOutgoing = String.Join(Environment.NewLine, lines.Take(System.Decimal.ToInt32(left - rest)).ToArray());
						lines = lines.Skip(System.Decimal.ToInt32(left - rest)).ToArray();
						left = rest;
					}

					await this.context.WarehouseInventoryMovementRepository.EditAsync(incoming);
				}
			}

			// Every movement type is added here, after any incomings have been edited.
			await this.context.WarehouseInventoryMovementRepository.AddAsync(movement);
		}

		public class Number<T>
		{
			public T Config { get; set; } = default!;
			public string Code { get; set; } = null!;
		}
	}
}
