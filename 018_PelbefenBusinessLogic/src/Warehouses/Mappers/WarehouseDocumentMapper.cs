/*
 * Converts warehouse documents to and from their DTOs. DoToDto builds the detail DTO from the
 * entity's fields, including the audit fields. DtoToDo writes an update command onto an existing
 * entity, overwriting its scalar fields and merging its items by Id, with AutoMapper copying the
 * item contents. The entity passed in is changed in place and returned, so callers can keep
 * working with the instance they already hold.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Commands;

namespace Pelbefen.BusinessLogic.Warehouses.Mappers
{
    public class WarehouseDocumentMapper
    {
        private readonly IMapper mapper;

        public WarehouseDocumentMapper(IMapper mapper) {
            this.mapper = mapper;
        }

        /// <summary>
        /// Only the warehouse name is resolved for the language; the target warehouse is given as
        /// an Id only, and the items are not part of this DTO.
        /// </summary>
        public WarehouseDocumentDto DoToDto(WarehouseDocument _do, LanguageCode languageCode) {
            return new WarehouseDocumentDto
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
                DocumentDate = _do.DocumentDate,
                InvoiceDate = _do.InvoiceDate,
                InvoiceNo = _do.InvoiceNo,
                TargetWarehouseId = _do.TargetWarehouseId,
                CreatedBy = _do.CreatedBy,
                CreatedDate = _do.CreatedDate,
                ApprovedBy = _do.ApprovedBy,
                ApprovedDate = _do.ApprovedDate,
                UpdatedBy = _do.UpdatedBy,
                UpdatedDate = _do.UpdatedDate,
                RemovedBy = _do.RemovedBy,
                RemovedDate = _do.RemovedDate
            };
        }

        /// <summary>
        /// Only the ids of the supplier, deliverer and recipient are copied; their name fields on
        /// the entity keep their previous values.
        /// </summary>
        public WarehouseDocument DtoToDo(UpdateWarehouseDocumentCommand dto, WarehouseDocument _do)
        {
            _do.Id = dto.Id;
            _do.WarehouseId = dto.WarehouseId;
            _do.Type = dto.Type;
            _do.Number = dto.Number;
            _do.Description = dto.Description;
            _do.Status = dto.Status;
            _do.SupplierId = dto.SupplierId;
            _do.DelivererId = dto.DelivererId;
            _do.RecipientId = dto.RecipientId;
            _do.DocumentDate = dto.DocumentDate;
            _do.InvoiceDate = dto.InvoiceDate;
            _do.InvoiceNo = dto.InvoiceNo;
            // Items are merged by Id: a matching item is updated in place and any other one is
            // appended. Items missing from the command stay on the document, so this never removes
            // items. New items are collected first and appended after the merge.
            var newItems = new List<WarehouseDocumentItem>();
            // A null item list in the command skips the merge, leaving every existing item
            // unchanged.
            dto.WarehouseDocumentItems?.ForEach(dtoItem =>
            {
                bool exists = false;
                // Each command item scans every existing item. For example, existing ids 1 and 2
                // with command ids 2 and 7 give: item 2 updated in place, item 7 appended, item 1
                // kept.
                _do.WarehouseDocumentItems?.ForEach(doItem =>
                {
                    if (doItem.Id == dtoItem.Id)
                    {
                        mapper.Map(dtoItem, doItem);
                        exists = true;
                    }
                });
                if (!exists)
                {
                    // AutoMapper creates a new item entity from the command item.
                    newItems.Add(mapper.Map<WarehouseDocumentItem>(dtoItem));
                }
            });
            // When the document's item list is null the new items are silently dropped,
            // because of the null-conditional call.
            _do.WarehouseDocumentItems?.AddRange(newItems);
            _do.TargetWarehouseId = dto.TargetWarehouseId;
            // The audit values come from the command as given and are not computed here.
            _do.UpdatedBy = dto.UpdatedBy;
            _do.UpdatedByUserId = dto.UpdatedByUserId;
            _do.UpdatedDate = dto.UpdatedDate;
            return _do;
        }
    }
}
