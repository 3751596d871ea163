/*
 * Defines the row model for the inventory location grid; its only constructor copies id,
 * warehouse, code, name and creation date from the DTO, so each instance needs one.
 */
using System.ComponentModel.DataAnnotations;
using widtoVM = Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehouseInventoryLocationListVM
    {
        public Guid Id { get; set; }

        public Guid WarehouseId { get; set; }

        [Display(Name = "Warehouse")]
        public string WarehouseName { get; set; }

        /// <summary>
        /// Code is carried here, but the grid lists only the warehouse name, the name and the
        /// creation date.
        /// </summary>
        [Display(Name = "Code")]
        public string Code { get; set; }

        [Display(Name = "Name")]
        public string Name { get; set; }

        [Display(Name = "Created date")]
        public DateTime CreatedDate { get; set; }

        public WarehouseInventoryLocationListVM(widtoVM.WarehouseInventoryLocationListDto dto)
        {
            Id = dto.Id;
            WarehouseId = dto.WarehouseId;
            WarehouseName = dto.WarehouseName;
            Code = dto.Code;
            Name = dto.Name;
            CreatedDate = dto.CreatedDate;
		}
    }
}
