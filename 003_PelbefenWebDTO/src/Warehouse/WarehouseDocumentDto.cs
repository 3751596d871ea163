/*
 * Full view of a warehouse document. It pairs the ids of the warehouse and each party with display
 * names, and holds dates, invoice data, item lines and audit fields for creation, approval, update
 * and removal.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Warehouse
{
    public class WarehouseDocumentDto : BaseDto
    {
        public Guid Id { get; set; }
        public Guid WarehouseId { get; set; }
        public string WarehouseName { get; set; }
        public WarehouseDocumentType Type { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public WarehouseDocumentStatus Status { get; set; }
        public Guid? SupplierId { get; set; }
        public string SupplierName { get; set; }
        public Guid? DelivererId { get; set; }
        public string DelivererName { get; set; }
        public Guid? RecipientId { get; set; }
        public string RecipientName { get; set; }
        public DateTime DocumentDate { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public string InvoiceNo { get; set; }
        /// <summary>
        /// Uses the same item type that the create and update document commands carry.
        /// </summary>
        public List<WarehouseDocumentItemDto> WarehouseDocumentItems { get; set; }
        public Guid? TargetWarehouseId { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public string ApprovedBy { get; set; }
        /// <summary>
        /// Unlike RemovedDate, this is non-nullable, so a document that was never approved holds
        /// DateTime.MinValue unless the filler sets it.
        /// </summary>
        public DateTime ApprovedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }
        public string RemovedBy { get; set; }
        /// <summary>
        /// This is nullable, so null can stand for a document that has not been removed.
        /// </summary>
        public DateTime? RemovedDate { get; set; }
    }
}
