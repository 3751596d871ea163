/*
 * Models physical inventory counts. A PhysicalInventory has a name and a date range, and links to
 * location structures through PhysicalInventoryRelation rows; it also keeps a plain list of
 * location Guids and a formatted path string. Counting sheets are PhysicalInventorySheetHeader
 * objects tied to one inventory and one location, and optionally to a team definition or a worker.
 * Each header owns PhysicalInventorySheetItem lines recording an asset's name and inventory
 * number, with optional links to the asset, its type and its location. PhysicalInventoryAssetState
 * carries translated state names, and PhysicalInventoryTeamWorker joins a worker to a team
 * definition.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;

namespace Pelbefen.Domain.Entities.PhysicalInventory
{
    public class PhysicalInventory : BaseModel
    {
        public PhysicalInventory()
        {
            Id = Guid.NewGuid();
        }

        public String Name { get; set; }
        public DateTime InventoryStart { get; set; }
        public DateTime? InventoryEnd { get; set; }

        public List<PhysicalInventoryRelation> PhysicalInventoryRelations { get; set; }
        public List<Guid> LocationStructures { get; set; }
        public String LocationStructureFormattedPath { get; set; }
    }

    public class PhysicalInventoryRelation : BaseModel
    {
        public PhysicalInventoryRelation()
        {
            Id = Guid.NewGuid();
        }

        public Guid PhysicalInventoryId { get; set; }

        public Guid? LocationStructureId { get; set; }

        public PhysicalInventory PhysicalInventory { get; set; }
        public LocationStructure LocationStructure { get; set; }
    }

    public class PhysicalInventorySheetHeader : BaseModel
    {
        public PhysicalInventorySheetHeader()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Builds the header and all its items in one step. An empty dto.Items gives an empty Items
        /// list, while a null dto.Items throws when foreach starts. SheetNumber is not copied and
        /// stays null. The LocationStructure, PhysicalInventory, team and Worker navigations also
        /// stay null.
        /// </summary>
        public PhysicalInventorySheetHeader(PhysicalInventorySheetHeaderDto dto, Guid physicalInventoryId)
        {
            // Must be set before the item loop, because each item stores this Id as its
            // PhysicalInventorySheetHeaderId.
            Id = Guid.NewGuid();
            InventoryStart = dto.InventoryStart;
            InventoryEnd = dto.InventoryEnd;
            LocationStructureId = dto.LocationStructureId;
            PhysicalInventoryId = physicalInventoryId;
            PhysicalInventoryTeamDefinitionId = dto.PhysicalInventoryTeamDefinitionId;
            WorkerId = dto.WorkerId;

            Items = new List<PhysicalInventorySheetItem>();
            foreach (PhysicalInventorySheetItemDto itemDto in dto.Items)
            {
                // Passes the header's own Id down; the items' PhysicalInventorySheetHeader
                // navigation is not set.
                Items.Add(new PhysicalInventorySheetItem(itemDto, Id));
            }
        }

        /// <summary>
        /// Neither constructor assigns SheetNumber.
        /// </summary>
        public string SheetNumber { get; set; }
        public DateTime InventoryStart { get; set; }
        public DateTime? InventoryEnd { get; set; }

        public Guid LocationStructureId { get; set; }
        public LocationStructure LocationStructure { get; set; }

        public Guid PhysicalInventoryId { get; set; }
        public PhysicalInventory PhysicalInventory { get; set; }

        public Guid? PhysicalInventoryTeamDefinitionId { get; set; }
        public PhysicalInventoryTeamDefinition PhysicalInventoryTeamDefinition { get; set; }

        public Guid? WorkerId { get; set; }
        public Person Worker { get; set; }

        public List<PhysicalInventorySheetItem> Items { get; set; }


    }

    public class PhysicalInventorySheetItem : BaseModel
    {
        public PhysicalInventorySheetItem()
        {
            Id = Guid.NewGuid();
        }

        public PhysicalInventorySheetItem(PhysicalInventorySheetItemDto dto, Guid physicalInventorySheetHeaderId)
        {
            Id = Guid.NewGuid();
            AssetName = dto.AssetName;
            AssetInventoryNo = dto.AssetInventoryNo;
            AssetId = dto.AssetId;
            AssetTypeId = dto.AssetTypeId;
            AssetLocationStructureId = dto.AssetLocationStructureId;
            // Only foreign keys are copied, so Asset, AssetType, AssetLocationStructure and the
            // header navigation stay null after this constructor.
            PhysicalInventorySheetHeaderId = physicalInventorySheetHeaderId;
        }

        public string AssetName { get; set; }
        public string AssetInventoryNo { get; set; }
        
        public Guid? AssetId { get; set; }
        public AssetEF Asset { get; set; }

        public Guid? AssetTypeId { get; set; }
        public AssetManagement.AssetCITypes.AssetCIType AssetType { get; set; }

        public Guid? AssetLocationStructureId { get; set; }
        public LocationStructure AssetLocationStructure { get; set; }

        public Guid PhysicalInventorySheetHeaderId { get; set; }

        public PhysicalInventorySheetHeader PhysicalInventorySheetHeader { get; set; }

    }

    public class PhysicalInventoryAssetState : BaseModel, INameable
    {

        public Translation Name { get; set; }
        public Guid? NameId { get; set; }
        public Guid? SystemStateCode { get; set; }

        /// <summary>
        /// Returns null when the Name translation is not loaded, instead of throwing. Otherwise,
        /// Translation.GetText picks the text for the requested language.
        /// </summary>
        public string GetName(LanguageCode languageCode)
        {
            return Name?.GetText(languageCode);
        }

        /// <summary>
        /// The Guid is generated first because it is used twice: as the entity Id and inside the
        /// translation key. The key is PhysicalInventoryAssetState_Name followed by the Guid text,
        /// so every state created here gets its own key. The code argument becomes SystemStateCode.
        /// </summary>
        public static PhysicalInventoryAssetState CreateSystem(Guid dralaDexId, string nameEn, string namePl, string nameDe, Guid? code)
        {
            Guid id = Guid.NewGuid();
            return new PhysicalInventoryAssetState()
            {
                Id = id,
                DralaDexId = dralaDexId,
                Name = Translation.CreateSystem("PhysicalInventoryAssetState_Name" + id.ToString(), nameEn, namePl, nameDe),
                SystemStateCode = code,
            };
        }

    }

    public class PhysicalInventoryTeamDefinition : BaseModel
    {
        public String Name { get; set; }

        public PhysicalInventoryTeamDefinition()
        {
            Id = Guid.NewGuid();
        }
    }

    /// <summary>
    /// Has no constructor, so unlike the other classes here Id is whatever BaseModel gives it.
    /// </summary>
    public class PhysicalInventoryTeamWorker : BaseModel
    {

        public Guid PhysicalInventoryTeamDefinitionId { get; set; }
        public PhysicalInventoryTeamDefinition PhysicalInventoryTeamDefinition { get; set; }

        public Guid WorkerId { get; set; }
        public Person Worker { get; set; }

    }
}
