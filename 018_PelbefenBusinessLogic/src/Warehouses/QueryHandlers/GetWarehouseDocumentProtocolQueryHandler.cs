/*
 * Returns the protocol of one warehouse document by the request's Id. It calls a dedicated
 * repository method and wraps the result in a one-element DataAccessResult.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse.Protocol;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.BusinessLogic.Warehouses.QueryHandlers;
	public class GetWarehouseDocumentProtocolQueryHandler : GetQueryHandler<GetWarehouseDocumentProtocolQuery, WarehouseDocument>
	{
		public GetWarehouseDocumentProtocolQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

		/// <summary>
		/// Exposed for the base handler. Handle below does not use it and calls the repository
		/// directly instead.
		/// </summary>
		protected override IReadDAORepository<WarehouseDocument> GetReadDAORepository()
		{
			return _context.WarehouseDocumentRepository;
		}

		public override async Task<ICommandResult> Handle(GetWarehouseDocumentProtocolQuery request, CancellationToken cancellationToken)
		{
			var documentProtocol = await _context.WarehouseDocumentRepository.GetWarehouseDocumentProtocol(request.Id);

			// Whatever the repository returns, including null, becomes the single list element.
			return new CommandResult(new DataAccessResult<WarehouseDocumentProtocolDto>(new List<WarehouseDocumentProtocolDto>() {
				documentProtocol
			}));
		}
	}
