/*
 * Payload for creating a warehouse document: the warehouse, type, status, the parties involved,
 * dates, invoice data and the item lines to record.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Warehouse.Commands
{
    public class CreateWarehouseDocumentCommand : CreateCommand
    {
        public Guid WarehouseId { get; set; }
        public WarehouseDocumentType Type { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public WarehouseDocumentStatus Status { get; set; }
        public Guid? SupplierId { get; set; }
        public Guid? DelivererId { get; set; }
        public Guid? RecipientId { get; set; }
        public DateTime DocumentDate { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public string InvoiceNo { get; set; }
        /// <summary>
        /// Item lines use WarehouseDocumentItemDto, and the list stays null when a payload leaves
        /// it out, because the property has no initializer.
        /// </summary>
        public List<WarehouseDocumentItemDto> WarehouseDocumentItems { get; set; }
        /// <summary>
        /// Unlike WarehouseId, this is nullable, so a document may name no second warehouse.
        /// </summary>
        public Guid? TargetWarehouseId { get; set; }

    }
}
