/*
 * Represents one service category in a category tree. It has a translatable name and description,
 * an optional icon, a parent link and an order. It converts itself into a Kendo
 * DropDownTreeItemModel, fills empty translation entries on request, and fails validation when it
 * names itself as its own parent.
 */
using Kendo.Mvc.UI;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.ServiceCategory
{
    public class ServiceCategoryVM : ITreeNode, IDropDownTreeItemModel, IValidatableObject
    {
        public Guid? Id { get; set; }


        /// <summary>
        /// Required on the name's resource id, while the per-language editor Name carries
        /// TranslationRequired.
        /// </summary>
        [Display(Name = "Name")]
        [Required]
        public Guid? NameId { get; set; }

        [Display(Name = "Name")]
        public string NameTranslated { get; set; }

        [Display(Name = "Name")]
        [TranslationRequired]
        public TranslationInlineVM Name { get; set; }

        [Display(Name = "Icon")]
        public Guid? IconId { get; set; }


        [Display(Name = "Description")]
        public string DescriptionTranslated { get; set; }

        [Display(Name = "Description")]
        public Guid? DescriptionId { get; set; }

        /// <summary>
        /// Descriptions are capped at 512 characters per language but are not required.
        /// </summary>
        [Display(Name = "Description")]
        [TranslationMaxLength(512)]
        public TranslationInlineVM Description { get; set; }

        [Display(Name = "Category - full path")]
        public string FullPathName { get; set; }

        [Display(Name = "Icon")]
        public string Icon { get; set; }

        [Display(Name = "Parent category")]
        public Guid? ParentId { get; set; }

        [Display(Name = "Order index")]
        public int? OrderIndex { get; set; }

        [Display(Name = "External key")]
        public string ExternalKey { get; set; }

        public ServiceCategoryVM() { }

        /// <summary>
        /// Starts Name and Description as translation editors for the given languages. The
        /// parameterless constructor leaves both null.
        /// </summary>
        public ServiceCategoryVM(List<LanguageCode> avalaibleLanguages)
        {
            
            Name = new TranslationInlineVM(avalaibleLanguages);
            Description = new TranslationInlineVM(avalaibleLanguages);
        }

        public DropDownTreeItemModel GetTreeItemModel()
        {
            // Id and Value both carry the id string; a null Id becomes an empty string. Text is
            // NameTranslated, so the tree label is only as good as that field.
            return new DropDownTreeItemModel()
            {
                Id = Id.ToString(),
                Text = NameTranslated,
                Value = Id.ToString()
            };
        }

        /// <summary>
        /// The null-conditional calls skip translations that were never created, for example after
        /// the parameterless constructor.
        /// </summary>
        public void TryFillEmptyTranslations()
        {
            Name?.TryFillEmptyEntries();
            Description?.TryFillEmptyEntries();
        }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Null ids are excluded, so a new category with no parent passes. A category whose
            // ParentId equals its own Id gets one error attached to both fields. Only a direct
            // self-reference is checked here.
            if (ParentId == Id && Id != null)
            {
                yield return new ValidationResult("ParentId != Id", new[] { nameof(ParentId), nameof(Id) });
            }
        }
    }

}
