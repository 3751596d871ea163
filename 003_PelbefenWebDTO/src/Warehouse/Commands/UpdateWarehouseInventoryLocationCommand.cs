/*
 * Update payload for an inventory location: the warehouse it belongs to, its code, its name, an
 * optional parent location and the updater's details.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Warehouse.Commands
{
    public class UpdateWarehouseInventoryLocationCommand : UpdateCommand
    {
        public Guid WarehouseId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// This is nullable, so a location may be sent without a parent.
        /// </summary>
        public Guid? ParentId { get; set; }
        public string UpdatedBy { get; set; }
        public Guid? UpdatedByUserId { get; set; }
        public DateTime UpdatedDate { get; set; }
    }
}
