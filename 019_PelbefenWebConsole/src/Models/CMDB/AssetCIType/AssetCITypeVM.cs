/*
 * View model for one CI type, used as modal content, as a tree node and as a drop-down tree item.
 * Its constructors build an empty shell, a new type with blank name and description translations
 * for the given languages, a copy of a DTO, or a type with a fresh Id whose name is one text in
 * every language. GetTreeItemModel turns the type into a drop-down tree entry using only its Id
 * and translated name.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using AutoMapper;
using Kendo.Mvc.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCIType
{
    public class AssetCITypeVM : ModalContentVM, ITreeNode, IDropDownTreeItemModel, IPelbefenCloneable
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        public string NameTranslated { get; set; }

        [Required]
        [Display(Name = "Name")]
        public Guid? NameId { get; set; }

        [Display(Name = "Relations")]
        public string Relations { get; set; }

        [Display(Name = "Name")]
        [TranslationRequired]
        public TranslationInlineVM Name { get; set; }

        [Display(Name = "Icon")]
        public Guid? IconId { get; set; }

        [Display(Name = "Description")]
        public string DescriptionTranslated { get; set; }

        [Required]
        [Display(Name = "Description")]
        public Guid? DescriptionId { get; set; }

        [Display(Name = "Description")]
        public TranslationInlineVM Description { get; set; }

        [Display(Name = "Parent type")]
        public Guid? ParentId { get; set; }

        [Display(Name = "Mask")]
        public string Mask { get; set; }

        /// <summary>
        /// Availability as one number. The DTO constructor copies it but leaves AwailableForAsset
        /// and AwailableForCI false; AssetCITypePageVM derives those two flags itself.
        /// </summary>
        public int AwailableForAssetCI { get; set; }

        public bool AwailableForAsset { get; set; }
        public bool AwailableForCI { get; set; }

        [Display(Name = "System code")]
        public string SystemTypeCode { get; set; }

        public Guid? FullPathNameId { get; set; }

        public string Icon { get;  set; }

        [Display(Name = "Importance")]
        public int Importance { get; set; }

        [Display(Name = "Hierarchy depth to load")]
        public int HierarchyDepthToLoad { get; set; }

        [Display(Name = "Asset list display value mask")]
        public string AssetListDisplayValueMask { get; set; }

        [Display(Name = "Code")]
        public string Code { get; set; }

        public AssetCITypeVM() { }

        public AssetCITypeVM(List<LanguageCode> avalaibleLangugaes)
        {
            Name = new TranslationInlineVM(avalaibleLangugaes);
            Description = new TranslationInlineVM(avalaibleLangugaes);
        }


        /// <summary>
        /// Fields are copied one by one. NameId, DescriptionId, FullPathNameId, Relations,
        /// DescriptionTranslated and Code are not set here and keep their defaults.
        /// </summary>
        public AssetCITypeVM(AssetCITypeDto dto, IMapper mapper, List<LanguageCode> avalaibleLangugaes)
        {
            Id = dto.Id;
            Name = TranslationInlineVM.FromDto(dto.Name, avalaibleLangugaes);
            NameTranslated = dto.NameTranslated;
            IconId = dto.IconFileResourceId;
            // A null DTO description stays null instead of becoming an empty translation, while
            // Name is converted in every case.
            Description = dto.Description != null ? TranslationInlineVM.FromDto(dto.Description, avalaibleLangugaes) : null;
            ParentId = dto.ParentId;
            Mask = dto.Mask;
            AwailableForAssetCI = dto.AwailableForAssetCI;
            // A code with no value gives null. Otherwise the stored string is its ToString text.
            SystemTypeCode = dto.SystemTypeCode.HasValue ? dto.SystemTypeCode.ToString() : null;
            Icon = dto.Icon;
            Importance = dto.Importance;
            HierarchyDepthToLoad = dto.HierarchyDepthToLoad;
            AssetListDisplayValueMask = dto.AssetListDisplayValueMask;
        }

        public AssetCITypeVM(string nameT, List<LanguageCode> avalaibleLangugaes)
        {
            // This is the only constructor that creates an Id. The others leave Id null unless it
            // comes from a DTO.
            this.Id = Guid.NewGuid();
            Name = new TranslationInlineVM(avalaibleLangugaes);
            Name.SetAllTranslations(nameT);
        }
        /// <summary>
        /// A null Id turns into an empty id text, so an unsaved type appears in the tree with no
        /// usable id.
        /// </summary>
        public  DropDownTreeItemModel GetTreeItemModel()
        {
            return new DropDownTreeItemModel()
            {
                Id = Id.ToString(),
                Text = NameTranslated,
            };
        }
    }
}
