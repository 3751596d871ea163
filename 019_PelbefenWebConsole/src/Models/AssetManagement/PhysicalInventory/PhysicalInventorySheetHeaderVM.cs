/*
 * Holds one inventory sheet header for display. It is built from a
 * PhysicalInventorySheetHeaderDto, and each nested reference is copied into a small view model
 * that carries only an id and a name.
 */
using Pelbefen.Web.Console.Models.Core.LocationStructure;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory
{
    public class PhysicalInventorySheetHeaderVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "Sheet number")]
        public string? SheetNumber { get; set; }

        [Display(Name = "Inventory start")]
        public DateTime InventoryStart { get; set; }

        [Display(Name = "Inventory end")]
        public DateTime? InventoryEnd { get; set; }

        public LocationStructureVM? LocationStructure { get; set; }

        public PhysicalInventoryVM? PhysicalInventory { get; set; }

        public PhysicalInventoryTeamVM? PhysicalInventoryTeam { get; set; }

        public PersonVM? Worker { get; set; }

        public PhysicalInventorySheetHeaderVM()
        {
        }

        public PhysicalInventorySheetHeaderVM(PhysicalInventorySheetHeaderDto dto)
        {
            // Converts dto.Id through its string form into a Guid.
            Id = new Guid(dto.Id.ToString());
            SheetNumber = dto.SheetNumber;
            InventoryStart = dto.InventoryStart;
            InventoryEnd = dto.InventoryEnd;
            // The four nested view models are created even when the matching DTO reference is
            // null. In that case their Id and Name are null, so the grid's dotted paths such as
            // LocationStructure.Name find an object and read a null name instead of a missing
            // parent.
            LocationStructure = new LocationStructureVM
            {
                Id = dto.LocationStructure?.Id,
                Name = dto.LocationStructure?.Name
            };
            PhysicalInventory = new PhysicalInventoryVM()
            {
                Id = dto.PhysicalInventory?.Id,
                Name = dto.PhysicalInventory?.Name
            };
            // The team is read from the DTO's PhysicalInventoryTeamDefinition member.
            PhysicalInventoryTeam = new PhysicalInventoryTeamVM()
            {
                Id = dto.PhysicalInventoryTeamDefinition?.Id,
                Name = dto.PhysicalInventoryTeamDefinition?.Name
            };
            Worker = new PersonVM()
            {
                Id = dto.Worker?.Id,
                FullName = dto.Worker?.FullName
            };
        }
    }
}
