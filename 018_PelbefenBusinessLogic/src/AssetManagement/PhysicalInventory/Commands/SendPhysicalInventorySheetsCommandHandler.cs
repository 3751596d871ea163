/*
 * Records the inventory sheets sent for the inventory that the repository reports as last opened.
 * Each sheet DTO becomes a sheet header tied to that inventory and gets a sequential sheet number
 * from a counter kept in configuration. Every asset on the sheet's items is marked as last counted
 * in this inventory. Sheets and asset edits are committed together, and only afterwards is the
 * advanced counter written back.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventory.Commands
{
    public class SendPhysicalInventorySheetsCommandHandler : CreateCommandHandler<SendPhysicalInventorySheetsCommand, Domain.Entities.PhysicalInventory.PhysicalInventory>
    {
        public SendPhysicalInventorySheetsCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.PhysicalInventory.PhysicalInventory> GetCRUDDAORepository()
        {
            return _context.PhysicalInventoryRepository;
        }

        public override async Task<ICommandResult> Handle(SendPhysicalInventorySheetsCommand request, CancellationToken cancellationToken)
        {

            Guid? physicalInventoryId = await _context.PhysicalInventoryRepository.GetLastOpenedPhysicalInventoryId();
            if (!physicalInventoryId.HasValue)
            {
                return new CommandResult(Utilities.ResultStatus.NotFound, "No inventory is open!");
            }

            // The counter starts from the stored value, or from 0 if none is stored.
            int sheetAutoNumber = await _context.Configuration.GetIntValue(ConfigurationKey.LastInventorySheetHeaderAutoNumber, 0);

            foreach (PhysicalInventorySheetHeaderDto sheetDto in request.Sheets)
            {
                Domain.Entities.PhysicalInventory.PhysicalInventorySheetHeader sheet = new Domain.Entities.PhysicalInventory.PhysicalInventorySheetHeader(sheetDto, physicalInventoryId.Value);
                // The number is built from the sheet's start date as a two-digit year, month and
                // day, followed by the counter, in the form INW/yy/MM/dd/n.
                sheet.SheetNumber = $"INW/{sheetDto.InventoryStart.ToString("yy")}/{sheetDto.InventoryStart.ToString("MM")}/{sheetDto.InventoryStart.ToString("dd")}/{sheetAutoNumber}";
                foreach (PhysicalInventorySheetItem item in sheet.Items)
                {

                    // Items without an asset id are left out of the asset update.
                    if (item.AssetId.HasValue)
                    {
                        await _context.AssetRepository.EditLastPhysicalInventoryWithoutCommit(item.AssetId.Value, physicalInventoryId.Value);
                    }
                }
                await _context.PhysicalInventorySheetHeaderRepository.AddAsync(sheet);

                // Numbers run on across the whole request: with a stored value of 5 and three
                // sheets, the sheets get 5, 6 and 7, and 8 is stored afterwards.
                sheetAutoNumber++;
            }
            await _context.CommitAsync();

            await _context.Configuration.AddOrUpdateConfiguration(ConfigurationKey.LastInventorySheetHeaderAutoNumber, sheetAutoNumber.ToString());

            return new Common.Commands.CommandResult(physicalInventoryId.Value);
        }
    }
}
