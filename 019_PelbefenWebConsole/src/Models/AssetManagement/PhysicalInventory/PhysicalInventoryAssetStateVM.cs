/*
 * Holds the edit form for one physical inventory asset state and opens it in the editable asset
 * state modal view. The name is kept three ways: as a required name id, as a translated display
 * string and as an inline translation object.
 */
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory
{
    public class PhysicalInventoryAssetStateVM : ModalContentVM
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

        public PhysicalInventoryAssetStateVM() : base("PhysicalInventory/EditablePhysicalInventoryAssetStateView")
        {
        }
    }
}
