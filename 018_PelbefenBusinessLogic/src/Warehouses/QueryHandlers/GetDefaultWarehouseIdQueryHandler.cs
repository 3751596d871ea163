/*
 * MediatR handler that asks the warehouse repository for the default warehouse id. It returns that
 * id as the only element of a list in an OK CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.BusinessLogic.Warehouses.QueryHandlers
{
	public class GetDefaultWarehouseIdQueryHandler : IRequestHandler<GetDefaultWarehouseIdQuery, ICommandResult>
	{
		private readonly DAOContext context;

		public GetDefaultWarehouseIdQueryHandler(DAOContext context)
		{
			this.context = context;
		}

		public async Task<ICommandResult> Handle(GetDefaultWarehouseIdQuery request, CancellationToken cancellationToken)
		{
			var defaultWarehouseId = await context.WarehouseRepository.GetDefaultWarehouseId();

			// A null id still produces a one-element list with status OK.
			return new CommandResult() { Data = new List<Guid?>() { defaultWarehouseId }, CommandStatus = ResultStatus.OK };
		}

	}
}
