/*
 * Row for the warehouse document list grid, created only from a WarehouseDocumentListDto whose
 * values the single constructor copies field by field; nothing is computed here. Related records
 * such as supplier, recipient, issue and target warehouse appear as id and display-name pairs. The
 * grid columns name these properties by string, so renaming one breaks its column.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehouseDocumentListVM
    {
        public Guid Id { get; set; }

        public Guid WarehouseId { get; set; }

        [Display(Name = "Warehouse")]
        public string? WarehouseName { get; set; }

        [Display(Name = "Type")]
        public WarehouseDocumentType Type { get; set; }

        [Display(Name = "Number")]
        public string? Number { get; set; }

        [Display(Name = "Description")]
        public string? Description { get; set; }

        [Display(Name = "Status")]
        public WarehouseDocumentStatus Status { get; set; }

        public Guid? SupplierId { get; set; }
        [Display(Name = "Supplier")]
        public string? SupplierName { get; set; }
        public Guid? DelivererId { get; set; }
        [Display(Name = "Deliverer")]
        public string? DelivererName { get; set; }

        public Guid? RecipientId { get; set; }
        [Display(Name = "Recipient")]
        public string? RecipientName { get; set; }

        public Guid? IssueId { get; set; }
        /// <summary>
        /// IssueNumber has its own template column in the list grid, while IssueId is not shown as
        /// a column.
        /// </summary>
        [Display(Name = "Issue")]
        public string? IssueNumber { get; set; }

        [Display(Name = "Date")]
        public DateTime DocumentDate { get; set; }

        [Display(Name = "Invoice date")]
        public DateTime? InvoiceDate { get; set; }

        [Display(Name = "Invoice")]
        public string? InvoiceNo { get; set; }

        /// <summary>
        /// Copied from the DTO, not counted here, since this row carries no item list.
        /// </summary>
        [Display(Name = "Items")]
        public int ItemCount { get; set; }

        [Display(Name = "Net")]
        public decimal NetValue { get; set; }

        [Display(Name = "Gross")]
        public decimal GrossValue { get; set; }

        public Guid? TargetWarehouseId { get; set; }
        [Display(Name = "Target warehouse")]
        public string? TargetWarehouseName { get; set; }

        /// <summary>
        /// Both flags come from the DTO unchanged; this row applies no status rules to decide them.
        /// </summary>
        public bool isEditable { get; set; }
        public bool isRemovable { get; set; }

        /// <summary>
        /// Bound to the hidden CreatedDate grid column that the default sort orders by.
        /// </summary>
        [Display(Name = "Created date")]
        public DateTime CreatedDate { get; set; }


        /// <summary>
        /// With no parameterless constructor, a row can only be built from a DTO, and a null dto
        /// fails on the first read.
        /// </summary>
        public WarehouseDocumentListVM(WarehouseDocumentListDto dto)
        {
            Id = dto.Id;
            WarehouseId = dto.WarehouseId;
            WarehouseName = dto.WarehouseName;
            Type = dto.Type;
            Number = dto.Number;
            Description = dto.Description;
            Status = dto.Status;
            SupplierId = dto.SupplierId;
            SupplierName = dto.SupplierName;
            DelivererId = dto.DelivererId;
            DelivererName = dto.DelivererName;
            RecipientId = dto.RecipientId;
            RecipientName = dto.RecipientName;
            IssueId = dto.IssueId;
            IssueNumber = dto.IssueNumber;
            DocumentDate = dto.DocumentDate;
            InvoiceDate = dto.InvoiceDate;
            InvoiceNo = dto.InvoiceNo;
            ItemCount = dto.ItemCount;
            NetValue = dto.NetValue;
            GrossValue = dto.GrossValue;
            TargetWarehouseId = dto.TargetWarehouseId;
            TargetWarehouseName = dto.TargetWarehouseName;
            isEditable = dto.isEditable;
            isRemovable = dto.isRemovable;
            CreatedDate = dto.CreatedDate;
        }
    }
}
