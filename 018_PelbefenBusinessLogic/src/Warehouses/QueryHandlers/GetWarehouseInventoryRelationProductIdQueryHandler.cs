/*
 * Looks up the product id behind one inventory relation, by the relation's id, and returns it
 * unmapped. The nullable id goes into a one-element list with status OK. A null lookup result
 * therefore still comes back as a successful response containing a single null entry.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.BusinessLogic.Warehouses.QueryHandlers
{
    public class GetWarehouseInventoryRelationProductIdQueryHandler : IRequestHandler<GetWarehouseInventoryRelationProductIdQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetWarehouseInventoryRelationProductIdQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetWarehouseInventoryRelationProductIdQuery request, CancellationToken cancellationToken)
        {
            Guid? warehouseInventoryRelationProductId = await context.WarehouseInventoryRelationRepository.GetWarehouseInventoryRelationProductId(request.Id);

            return new CommandResult
            {
                Data = new List<Guid?> { warehouseInventoryRelationProductId },
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
