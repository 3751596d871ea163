/*
 * Update payload for a warehouse document. It has the same fields as the create command, plus the
 * updater's name, user id and update time.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Warehouse.Commands
{
    public class UpdateWarehouseDocumentCommand : UpdateCommand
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
        /// Item lines use WarehouseDocumentItemDto, the same type as the create command and
        /// WarehouseDocumentDto.
        /// </summary>
        public List<WarehouseDocumentItemDto> WarehouseDocumentItems { get; set; }
        public Guid? TargetWarehouseId { get; set; }
        public string UpdatedBy { get; set; }
        public Guid? UpdatedByUserId { get; set; }
        /// <summary>
        /// This is non-nullable, so it reads DateTime.MinValue when the caller leaves it unset.
        /// </summary>
        public DateTime UpdatedDate { get; set; }

    }
}
