/*
 * Backs the modal form for creating or editing an inventory location, rendered from the
 * WarehouseInventoryLocations/WarehouseInventoryLocationForm view. The DTO constructor fills it
 * for editing, while the empty one leaves Id as Guid.Empty.
 */
using Pelbefen.Web.Console.Models.Common;
using System.ComponentModel.DataAnnotations;
using widtoVM = Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.Web.Console.Models.Warehouse
{
	public class WarehouseInventoryLocationFormVM : ModalContentVM
    {
        public Guid Id { get; set; }

        [Required]
		[Display(Name = "Warehouse")]
		public Guid? WarehouseId { get; set; }

        /// <summary>
        /// Code is optional here, unlike Name.
        /// </summary>
        [Display(Name = "Code")]
		public string? Code { get; set; }

		[Required]
		[Display(Name = "Name")]
		public string Name { get; set; }

		/// <summary>
		/// A null ParentId leaves the location without a parent.
		/// </summary>
		[Display(Name = "Parent")]
		public Guid? ParentId { get; set; }

		public WarehouseInventoryLocationFormVM() : base("WarehouseInventoryLocations/WarehouseInventoryLocationForm")
        {
            
        }

        public WarehouseInventoryLocationFormVM(widtoVM.WarehouseInventoryLocationDto dto)
			: base("WarehouseInventoryLocations/WarehouseInventoryLocationForm")
        {
            Id = dto.Id;
            WarehouseId = dto.WarehouseId;
            Code = dto.Code;
            Name = dto.Name;
            ParentId = dto.ParentId;
		}
	}
}
