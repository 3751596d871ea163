/*
 * Read model of one inventory sheet, tying a sheet number and time span to a location, its parent
 * inventory, an optional team or worker, and its item rows. Each link comes as a Guid paired with
 * the related DTO; the location and inventory DTOs are null until filled despite their non-null
 * types.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory
{
    public class PhysicalInventorySheetHeaderDto : BaseDto
    {
        public Guid Id { get; set; }
        public string SheetNumber { get; set; } = default!;
        public DateTime InventoryStart { get; set; }
        public DateTime? InventoryEnd { get; set; }



        public Guid LocationStructureId { get; set; }
        public LocationStructureDto LocationStructure { get; set; } = default!;


        public Guid PhysicalInventoryId { get; set; }
        public PhysicalInventoryDto PhysicalInventory { get; set; } = default!;


        public Guid? PhysicalInventoryTeamDefinitionId { get; set; }
        public PhysicalInventoryTeamDefinitionDto? PhysicalInventoryTeamDefinition { get; set; }


        public Guid? WorkerId { get; set; }
        public PersonDto? Worker { get; set; }

        /// <summary>
        /// Each item points back through PhysicalInventorySheetHeader, so filling both sides forms
        /// a reference cycle for any serializer walking the object graph.
        /// </summary>
        public List<PhysicalInventorySheetItemDto>? Items { get; set; }
    }
}
