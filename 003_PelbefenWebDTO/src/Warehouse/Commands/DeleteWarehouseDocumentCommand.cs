/*
 * Delete command for a warehouse document that adds the remover's name, user id and removal time.
 */
using System;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Warehouse.Commands
{
    public class DeleteWarehouseDocumentCommand : DeleteCommand
    {
        public string RemovedBy { get; set; }
        public Guid? RemovedByUserId { get; set; }
        public DateTime? RemovedDate { get; set; }
    }
}
