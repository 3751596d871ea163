/*
 * Delete command for a warehouse that adds who removed it, that user's id and when.
 */
using System;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Warehouse.Commands
{
    public class DeleteWarehouseCommand : DeleteCommand
    {
        public string RemovedBy { get; set; }
        public Guid? RemovedByUserId { get; set; }
        public DateTime? RemovedDate { get; set; }
    }
}
