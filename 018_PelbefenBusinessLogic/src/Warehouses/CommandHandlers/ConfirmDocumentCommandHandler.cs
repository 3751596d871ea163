/*
 * Confirms an unconfirmed warehouse document through MediatR. The handler refuses missing
 * documents, documents already confirmed and documents whose warehouse locations the repository
 * reports as incorrect. It then sets the status to CONFIRMED, loads the document and runs
 * WarehouseInventoryHandler followed by WarehouseSerialNumberHandler on the same DAOContext. If
 * either handler throws, the error is logged, NOT_CONFIRMED is written as the status and
 * InternalServerError is returned before CommitAsync. On success, one commit persists all the
 * changes and a localized info message is returned.
 */
using System;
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
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Commands;
using System.Linq;

namespace Pelbefen.BusinessLogic.Warehouses.CommandHandlers
{
    public class ConfirmDocumentCommandHandler : IRequestHandler<ConfirmDocumentCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly ILogger<ConfirmDocumentCommandHandler> logger;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Only the context is injected directly; the other services come from the provider, which
        /// is kept so it can be passed on to WarehouseInventoryHandler.
        /// </summary>
        public ConfirmDocumentCommandHandler(
            DAOContext context, IServiceProvider serviceProvider)
        {
            this.context = context;
            callingUserService = serviceProvider.GetService<ICallingUserService>();
            localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
            logger = serviceProvider.GetService<ILogger<ConfirmDocumentCommandHandler>>();
            this.serviceProvider = serviceProvider;
        }

        public async Task<ICommandResult> Handle(ConfirmDocumentCommand request, CancellationToken cancellationToken)
        {
            // The number is fetched first for use in the messages; the not-found message reports
            // the Id because the document may not exist.
            string documentNumber = await context.WarehouseDocumentRepository.GetDocumentNumber(request.DocumentId);
            if (!await context.WarehouseDocumentRepository.Exists(request.DocumentId))
                return new CommandResult(
                    ResultStatus.NotFound,
                    string.Format(
                        localizer["Warehouse document with Id [{0}] does not exist!"].Value,
                        request.DocumentId));
            if (await context.WarehouseDocumentRepository.IsConfirmed(request.DocumentId))
                return new CommandResult(
                    ResultStatus.Conflict,
                    string.Format(
                        localizer["Warehouse document [{0}] was already confirmed!"].Value,
                        documentNumber));
            // The location check is the last guard and runs before any data is changed.
            if (!await context.WarehouseDocumentRepository.IsWarehouseLocationsCorrect(request.DocumentId))
                return new CommandResult(
                    ResultStatus.Conflict,
                    string.Format(
                        localizer["Warehouse document [{0}] need location from warehouse!"].Value,
                        documentNumber));

            // The status is set before the document is loaded, and the loaded document and its
            // items are what both handlers below receive.
            await context.WarehouseDocumentRepository.EditDocumentStatus(
                    request.DocumentId, WarehouseDocumentStatus.CONFIRMED, callingUserService.IdentityId);
            WarehouseDocument document = (await context.WarehouseDocumentRepository.GetAsync(request.DocumentId, new DataQuery())).Data[0];

            try
            {
                WarehouseInventoryHandler warehouseInventoryHandler = new WarehouseInventoryHandler(
                    context, callingUserService, serviceProvider);
                // Inventory is updated before serial numbers are processed; either step throwing
                // sends control to the catch block.
                await warehouseInventoryHandler.HandleAsync(document, document.WarehouseDocumentItems);
                WarehouseSerialNumberHandler warehouseSerialNumberHandler = new WarehouseSerialNumberHandler(
                    context, callingUserService);
                await warehouseSerialNumberHandler.HandleAsync(document, document.WarehouseDocumentItems);

            }
            catch (Exception e)
            {
                logger.LogError(e, "Warehouse document editing problem!");
                // On failure the status is set to NOT_CONFIRMED and the exception message is
                // returned.
                await context.WarehouseDocumentRepository.EditDocumentStatus(
                    document.Id, WarehouseDocumentStatus.NOT_CONFIRMED, callingUserService.IdentityId);
                return new CommandResult(
                    ResultStatus.InternalServerError,
                    e.Message);
            }
            // Reached only when both handlers succeeded, so the status, inventory and serial
            // number changes are committed together.
            await context.CommitAsync();
            CommandResult result = new CommandResult(request.DocumentId);
            result.AddInfoMessage(
                "",
                string.Format(
                    localizer["Warehouse document [{0}] was confirmed."].Value,
                    documentNumber));
            return result;
        }

    }
}
