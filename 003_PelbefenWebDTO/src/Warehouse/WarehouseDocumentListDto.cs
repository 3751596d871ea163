/*
 * One row of the warehouse document list. It holds ids with display names, a linked issue, dates,
 * invoice data, an item count and totals, and flags for whether the row may be edited or removed.
 */
using Pelbefen.Shared;
using System;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Warehouse
{
    public class WarehouseDocumentListDto : BaseDto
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
        /// <summary>
        /// Both issue fields are optional, so a document can be listed without any linked issue.
        /// </summary>
        public Guid? IssueId { get; set; }
        public string IssueNumber { get; set; }
        public DateTime DocumentDate { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public string InvoiceNo { get; set; }
        /// <summary>
        /// ItemCount, NetValue and GrossValue are stored summaries, because the row carries no item
        /// lines to derive them from.
        /// </summary>
        public int ItemCount { get; set; }
        public decimal NetValue { get; set; }
        public decimal GrossValue { get; set; }
        public Guid? TargetWarehouseId { get; set; }
        public string TargetWarehouseName { get; set; }
        /// <summary>
        /// These flags travel with each row, so a list view can decide on editing or removal
        /// without loading the document.
        /// </summary>
        public bool isEditable { get; set; }
        public bool isRemovable { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// This is non-nullable, so an unapproved document reads DateTime.MinValue unless the
        /// filler sets it.
        /// </summary>
        public DateTime ApprovedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
    }
}
