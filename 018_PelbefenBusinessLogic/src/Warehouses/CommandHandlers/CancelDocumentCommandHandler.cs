/*
 * Cancels a confirmed warehouse document through MediatR. The handler checks that the document
 * exists and is confirmed, and it refuses when any item carries a real serial number. For every
 * type except Out, it also checks that the affected warehouse still holds each item's quantity.
 * Only then does it set the status to CANCELLED and have WarehouseInventoryHandler reverse the
 * stock on the same DAOContext, which is committed once at the end. If that step throws, the
 * handler logs the error, writes NOT_CONFIRMED as the status and returns InternalServerError
 * before reaching CommitAsync.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MediatR;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Warehouse;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Warehouse.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.BusinessLogic.Warehouses.CommandHandlers
{
    public class CancelDocumentCommandHandler : IRequestHandler<CancelDocumentCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly ILogger<ConfirmDocumentCommandHandler> logger;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Only the context is injected directly; the other services are resolved from the
        /// provider, which is also kept so it can be handed to WarehouseInventoryHandler.
        /// </summary>
        public CancelDocumentCommandHandler(
            DAOContext context, IServiceProvider serviceProvider)
        {
            this.context = context;
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
            this.logger = serviceProvider.GetService<ILogger<ConfirmDocumentCommandHandler>>();
            this.serviceProvider = serviceProvider;
        }

        public async Task<ICommandResult> Handle(CancelDocumentCommand request, CancellationToken cancellationToken)
        {
            // The number is read before the existence check so the later messages can show it; the
            // not-found message shows the Id instead.
            string documentNumber = await context.WarehouseDocumentRepository.GetDocumentNumber(request.DocumentId);
            if (!await context.WarehouseDocumentRepository.Exists(request.DocumentId))
                return new CommandResult(
                    ResultStatus.NotFound,
                    string.Format(
                        localizer["Warehouse document with Id [{0}] does not exist!"].Value,
                        request.DocumentId));
            if (!await context.WarehouseDocumentRepository.IsConfirmed(request.DocumentId))
                return new CommandResult(
                    ResultStatus.Conflict,
                    string.Format(
                        localizer["Warehouse document [{0}] has not been confirmed yet!"].Value,
                        documentNumber));

            // Indexing Data[0] relies on the Exists check above, so the query is expected to
            // return the document as its first row.
            WarehouseDocument document = (await context.WarehouseDocumentRepository.GetAsync(request.DocumentId, new DataQuery())).Data[0];
            foreach (WarehouseDocumentItem documentItem in document.WarehouseDocumentItems)
            {
                // Items whose SerialNumbers string is null or empty skip the serial check
                // entirely.
                if (documentItem.SerialNumbers?.Length > 0)
                {
                    foreach (string serialNumber in WarehouseSerialNumberHelper.Split(documentItem.SerialNumbers))
                    {
                        // Pieces equal to "0" or empty count as no serial number. For example,
                        // pieces "0" and "" let the item pass, while a piece such as "ABC" stops
                        // the cancellation with Conflict.
                        if (!serialNumber.Equals("0") &&
                            !serialNumber.Equals(string.Empty))
                        {
                            return new CommandResult(
                                ResultStatus.Conflict,
                                string.Format(
                                    localizer["Unable to cancel warehouse document [{0}] because it contains serial numbers!"]
                                        .Value,
                                    documentNumber));
                        }
                    }
                }
            }
            // Out documents skip the stock check. For Mv the stock is checked in the target
            // warehouse, otherwise in the document's own warehouse. For example, cancelling a move
            // of 5 units from A to B requires B to hold at least 5.
            if (document.Type != WarehouseDocumentType.Out) {
                var warehouseId = document.Type == WarehouseDocumentType.Mv ? 
                    document.TargetWarehouseId.Value : document.WarehouseId;
                // All inventory rows for the chosen warehouse and the document's products are
                // loaded in one query and then matched per item below.
                var warehouseInventories = await context.WarehouseInventoryRepository.GetAllByWarehouseAndProductIdsAsync(
                    warehouseId,
                    document.WarehouseDocumentItems.Select(x => x.ProductId).ToList());
                foreach (var documentItem in document.WarehouseDocumentItems) {
                    // Each item is compared with the on-hand quantity of the first inventory row
                    // for its product. For example, on hand 3 against item quantity 5 returns
                    // Conflict.
                    if (warehouseInventories.Where(x => x.ProductId == documentItem.ProductId).ToList().FirstOrDefault().QuantityOnHand < documentItem.Quantity)
                        return new CommandResult(
                            ResultStatus.Conflict,
                            string.Format(
                                localizer["Unable to cancel warehouse document [{0}] because there is no specified quantity!"]
                                    .Value,
                                documentNumber));
                }
            }
            try
            {
                // The status is written before the inventory is reversed, and both changes stay
                // pending on the context until CommitAsync.
                await context.WarehouseDocumentRepository.EditDocumentStatus(
                    request.DocumentId, WarehouseDocumentStatus.CANCELLED, callingUserService.IdentityId);
                WarehouseInventoryHandler warehouseInventoryHandler = new WarehouseInventoryHandler(
                    context, callingUserService, serviceProvider);
                await warehouseInventoryHandler.CancelDocumentAsync(document, document.WarehouseDocumentItems);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Warehouse document cancellation problem!");
                // On failure the status is set to NOT_CONFIRMED and the exception message is
                // returned to the caller.
                await context.WarehouseDocumentRepository.EditDocumentStatus(
                    document.Id, WarehouseDocumentStatus.NOT_CONFIRMED, callingUserService.IdentityId);
                return new CommandResult(
                    ResultStatus.InternalServerError,
                    e.Message);
            }
            // Reached only when the status change and inventory reversal both succeeded, so they
            // are committed together.
            await context.CommitAsync();
            CommandResult result = new CommandResult(request.DocumentId);
            // The info message is added with an empty key.
            result.AddInfoMessage(
                "",
                string.Format(
                    localizer["Warehouse document [{0}] has been cancelled."].Value,
                    documentNumber));
            return result;
        }
    }
}
