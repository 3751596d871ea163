/*
 * Maps a PhysicalInventoryDto into the editable physical inventory modal model, copying each field
 * as it is. The parameterless constructor leaves every field at its default.
 */
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;
using System.ComponentModel.DataAnnotations;
using AutoMapper;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory
{
    public class PhysicalInventoryVM : ModalContentVM
    {
        public Guid? Id { get; set; }

        [Display(Name = nameof(PelbefenResources.Name))]
        [Required(ErrorMessage = "Name is required!")]
        public string Name { get; set; }

        /// <summary>
        /// This is not nullable, so an instance from the parameterless constructor holds
        /// DateTime.MinValue here, while InventoryEnd stays null until it is set.
        /// </summary>
        [Display(Name = "Inventory start")]
        public DateTime InventoryStart { get; set; }

        [Display(Name = "Inventory end")]
        public DateTime? InventoryEnd { get; set; }

        [Display(Name = "Location structures")]
        public List<Guid> LocationStructures { get; set; }

        /// <summary>
        /// Display text for the chosen location structures, taken from the dto and never derived
        /// here from LocationStructures.
        /// </summary>
        [Display(Name = "Location structures – full path")]
        public string LocationStructureFormattedPath { get; set; }

        public PhysicalInventoryVM()
            : base("PhysicalInventory/EditablePhysicalInventoryView")
        { }

        public PhysicalInventoryVM(PhysicalInventoryDto dto) 
            : base("PhysicalInventory/EditablePhysicalInventoryView")
        {
            Id = dto.Id;
            Name = dto.Name;
            InventoryStart = dto.InventoryStart;
            InventoryEnd = dto.InventoryEnd;
            LocationStructures = dto.LocationStructures;
            LocationStructureFormattedPath = dto.LocationStructureFormattedPath;
        }
    }
}
