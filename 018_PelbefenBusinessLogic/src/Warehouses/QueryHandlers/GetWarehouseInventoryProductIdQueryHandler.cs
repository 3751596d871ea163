/*
 * Looks up the product id linked to one warehouse inventory entry, by that entry's id, and returns
 * it without mapping. The nullable id is wrapped in a one-element list with status OK. If the
 * lookup returns null, the response is still successful and holds a single null entry.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.BusinessLogic.Warehouses.QueryHandlers
{
    public class GetWarehouseInventoryProductIdQueryHandler : IRequestHandler<GetWarehouseInventoryProductIdQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetWarehouseInventoryProductIdQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetWarehouseInventoryProductIdQuery request, CancellationToken cancellationToken)
        {
            Guid? warehouseInventoryProductId = await context.WarehouseInventoryRepository.GetWarehouseInventoryProductId(request.Id);

            return new CommandResult
            {
                Data = new List<Guid?> { warehouseInventoryProductId },
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
