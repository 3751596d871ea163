/*
 * Handles the list query for warehouse documents on top of GetListQueryHandler. It adds
 * related-data paths to the request and reads matching documents from the warehouse document
 * repository. Each entity is then mapped to a DTO using the user's language from the context.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Warehouses.Mappers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.BusinessLogic.Warehouses.QueryHandlers;

public class GetWarehouseDocumentListQueryHandler : GetListQueryHandler<GetWarehouseDocumentListQuery, WarehouseDocument, WarehouseDocumentDto>
{
	private readonly UserConditionalGroupService conditionalService;
	private readonly ICallingUserService callingUserService;

	public GetWarehouseDocumentListQueryHandler(DAOContext context,
	UserConditionalGroupService conditionalService,
   ICallingUserService callingUserService,
	IMapper mapper) : base(context, mapper)
	{
		this.conditionalService = conditionalService;
		this.callingUserService = callingUserService;
	}
	/// <summary>
	/// The repository serves both the base handler and the override below.
	/// </summary>
	protected override IReadDAORepository<WarehouseDocument> GetReadDAORepository() => _context.WarehouseDocumentRepository;

	public override async Task<ICommandResult> Handle(GetWarehouseDocumentListQuery request, CancellationToken cancellationToken)
	{
		// The paths are added to the request before the whole request is passed to GetAllAsync.
		request.AddWith("Warehouse.Name.Entries")
         .AddWith("Supplier")
         .AddWith("Deliverer")
         .AddWith("Recipient")
         .AddWith("Issue");

		var response = await GetReadDAORepository().GetAllAsync(request);

		var warehouseDocumentListMapper = new WarehouseDocumentListMapper(mapper);
		
		// Convert maps each returned entity. The mapper is built per call from the injected
		// AutoMapper and uses the context's UserLanguage for localized fields.
		return new CommandResult(response.Convert(x => warehouseDocumentListMapper.DoToDto(x, _context.UserLanguage)));
	}
}
