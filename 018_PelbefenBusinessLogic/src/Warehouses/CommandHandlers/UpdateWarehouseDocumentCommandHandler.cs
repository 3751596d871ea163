using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Warehouse;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse.Commands;
using Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.BusinessLogic.Warehouses.CommandHandlers;

/// <summary>
/// Applies an edited stock document: drops lines missing from the request, recomputes totals,
/// saves, then updates inventory and serial numbers. If the inventory or serial number step fails,
/// the document goes back to the New status.
/// </summary>
public class UpdateWarehouseDocumentCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, IServiceProvider serviceProvider) : UpdateCommandHandler<UpdateWarehouseDocumentCommand, WarehouseDocument>(context, mapper, serviceProvider)
{
    private readonly ICallingUserService callingUserService = callingUserService;
	private readonly ILogger<UpdateWarehouseDocumentCommandHandler> logger = serviceProvider.GetService<ILogger<UpdateWarehouseDocumentCommandHandler>>();

	protected override ICRUDDAORepository<WarehouseDocument> GetCRUDDAORepository()
    {
        return _context.WarehouseDocumentRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateWarehouseDocumentCommand request, CancellationToken cancellationToken)
    {
        // Update stamps go on the request, so the mapping below copies them onto the entity.
        request.UpdatedDate = DateTime.Now;
        request.UpdatedByUserId = callingUserService.IdentityId;
        var query = new DataQuery { 
            // Include these auxiliary entities in the full entity graph loaded in the DB.
            // Repositories are not responsible for update of these fields. These need
            // to be updated through their own commands directly.
            With = [.. AdditionalIncludes] 
        };
        var dao = await GetCRUDDAORepository().GetAsync(request.Id, query);

        // An unknown id returns the empty lookup result unchanged, and nothing is written.
        if(dao.Data.Count == 0) return new CommandResult(dao);

        var document = dao.Data[0];

        // Mark as removed all items that are not among the updated document items set:
        foreach (var documentItem in document.WarehouseDocumentItems)
        {
            // Lines are matched by Id. A saved line whose Id is absent from the request is
            // soft-removed, not deleted, so it stays in the collection that is summed below.
            if (!request.WarehouseDocumentItems.Any(x => x.Id == documentItem.Id))
            {
                documentItem.RemovedDate = DateTime.Now;
                documentItem.RemovedByUserId = callingUserService.IdentityId;
            }
        }

        // Update entity with Request DTO
        mapper.Map(request, document);

        // First recalculate all item values, and document totals to keep
        // them up to date.
        decimal netValues = 0, grossValues = 0;
        // This runs after mapping so new lines from the request are counted. Removed lines are
        // still in the collection, so they are summed and counted too.
        int itemCount = 0;
        foreach (var item in document.WarehouseDocumentItems)
        {
            // An empty Guid marks a line added in this edit. It gets an id and created stamps here
            // because the repository is not given them.
            if(item.Id == Guid.Empty)
            {
                item.Id = Guid.NewGuid();
                item.CreatedDate = DateTime.Now;
                item.CreatedByUserId = callingUserService.IdentityId;
            }

            // Links lines created by the mapper back to their parent document.
            if(item.WarehouseDocument == null)
            {
                item.WarehouseDocument = document;
            }
            
            // Update into document's totals
            netValues += item.NetValue;
            grossValues += item.GrossValue;
            itemCount++;
        }
        // Totals are sums over every line, e.g. net values 10.00 and 5.50 give a document NetValue
        // of 15.50 and an ItemCount of 2.
        document.NetValue = netValues;
        document.GrossValue = grossValues;
        document.ItemCount = itemCount;

        // Update document and its items
        await GetCRUDDAORepository().EditAsync(document);
        // The document is committed before the handlers run, so a handler failure cannot undo this
        // edit. Only the status is reverted.
        await _context.CommitAsync();
        
        try
        {
            // Handle possible changes to the underlying Inventory handling after
            // edit of the document.
            var inventoryHandler = new WarehouseInventoryHandler(_context, callingUserService, iss);
            await inventoryHandler.HandleAsync(document, document.WarehouseDocumentItems);
            
            // Handle possible changes to the underlying serial numbers during the
            // edits
            var serialNumberHandler = new WarehouseSerialNumberHandler(_context, callingUserService);
            // Serial numbers are handled after inventory. An inventory failure skips this step.
            await serialNumberHandler.HandleAsync(document, document.WarehouseDocumentItems);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Warehouse document editing problem!");
            
            // We need to fall back to a draft state of the document, if the WHD fails.
            await _context.WarehouseDocumentRepository.EditDocumentStatus(document.Id, WarehouseDocumentStatus.New, callingUserService.IdentityId);
            
            // Failing Status
            return new CommandResult(Utilities.ResultStatus.InternalServerError, ex.Message);
        }

        // Commit changes for the handlers.
        await _context.CommitAsync();
        
        // The returned result is the object loaded at the start, which holds the edited entity.
        return new CommandResult(dao);
    }
}
