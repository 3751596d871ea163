/*
 * Builds the flat list-row DTO for a warehouse document by copying its fields one by one. The
 * warehouse and target warehouse names are resolved into the requested language, and the counts,
 * values and editability flags are copied as the entity holds them.
 */
using AutoMapper;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.BusinessLogic.Warehouses.Mappers
{
    public class WarehouseDocumentListMapper
    {
        private readonly IMapper mapper;

        public WarehouseDocumentListMapper(IMapper mapper) {
            this.mapper = mapper;
        }

        /// <summary>
        /// If the warehouse, target warehouse or their Name is not loaded, the matching name is
        /// null rather than an error. Unlike the detail DTO, this row carries issue data, item
        /// count, totals and the isEditable and isRemovable flags.
        /// </summary>
        public WarehouseDocumentListDto DoToDto(WarehouseDocument _do, LanguageCode languageCode)
        {
            return new WarehouseDocumentListDto
            {
                Id = _do.Id,
                WarehouseId = _do.WarehouseId,
                WarehouseName = _do.Warehouse?.Name?.GetText(languageCode),
                Type = _do.Type,
                Number = _do.Number,
                Description = _do.Description,
                Status = _do.Status,
                SupplierId = _do.SupplierId,
                SupplierName = _do.SupplierName,
                DelivererId = _do.DelivererId,
                DelivererName = _do.DelivererName,
                RecipientId = _do.RecipientId,
                RecipientName = _do.RecipientName,
                IssueId = _do.IssueId,
                IssueNumber = _do.IssueNumber,
                DocumentDate = _do.DocumentDate,
                InvoiceDate = _do.InvoiceDate,
                InvoiceNo = _do.InvoiceNo,
                ItemCount = _do.ItemCount,
                NetValue = _do.NetValue,
                GrossValue = _do.GrossValue,
                isEditable = _do.isEditable,
                isRemovable = _do.isRemovable,
                TargetWarehouseId = _do.TargetWarehouseId,
                TargetWarehouseName = _do.TargetWarehouse?.Name?.GetText(languageCode),
                CreatedDate = _do.CreatedDate,
                ApprovedDate = _do.ApprovedDate,
                UpdatedDate = _do.UpdatedDate
            };
        }
    }
}
