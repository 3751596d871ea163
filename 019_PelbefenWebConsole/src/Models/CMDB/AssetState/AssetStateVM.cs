/*
 * Edit model for an asset state, shown in the AssetStates/EditableAssetStateView modal. NameId is
 * required, Name must pass the TranslationRequired check, and NameTranslated, Color and Disabled
 * are optional.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.CMDB.AssetState;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Helpers.Validation;

namespace Pelbefen.Web.Console.Models.CMDB.AssetState
{
    public class AssetStateVM : ModalContentVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        [Required]
        public Guid? NameId { get; set; }

        [Display(Name = "Name")]
        public string? NameTranslated { get; set; }

        [Display(Name = "Name")]
        [TranslationRequired]
        public TranslationInlineVM? Name { get; set; }

        [Display(Name = "Color")]
        public string? Color { get; set; }

        [Display(Name = "Disabled")]
        public bool Disabled { get; set; } = false;
        
        public AssetStateVM() : base("AssetStates/EditableAssetStateView") { }
    }
}
