/*
 * Editable knowledge base category shown in a modal, with a translated name and description, an
 * optional parent and the owning knowledge base. It can also appear as a node in a drop-down tree.
 * Build it with the language list so both translation editors exist before the form renders. The
 * parameterless constructor only sets the view path.
 */
using Kendo.Mvc.UI;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBaseCategory
{
    public class KnowledgeBaseCategoryVM : ModalContentVM, ITreeNode, IDropDownTreeItemModel
    {
        public Guid? Id { set; get; }

        [Display(Name = "Name")]
        [Required]
        public Guid? NameId { set; get; }

        [Display(Name = "Name")]
        public string NameTranslated { get; set; }

        [Display(Name = "Name")]
        [TranslationRequired]
        [TranslationMaxLength(255)]
        public TranslationInlineVM Name { set; get; }

        [Display(Name = "Description")]
        public string? DescriptionTranslated { get; set; }

        [Display(Name = "Description")]
        public Guid? DescriptionId { set; get; }

        [Display(Name = "Description")]
        [TranslationMaxLength(512)]
        public TranslationInlineVM Description { set; get; }

        [Display(Name = "Parent")]
        public Guid? ParentId { get; set; }

        public Guid KnowledgeBaseId { set; get; }

        public bool System { get; set; }

        /// <summary>
        /// Id serves as both the node id and the value. When Id is null, Nullable's ToString gives
        /// an empty string. The caption comes from NameTranslated, not from the editable Name.
        /// </summary>
        public DropDownTreeItemModel GetTreeItemModel()
        {
            return new DropDownTreeItemModel()
            {
                Id = Id.ToString(),
                Text = NameTranslated,
                Value = Id.ToString()
            };
        }

        DropDownTreeItemModel IDropDownTreeItemModel.GetTreeItemModel()
        {
            return GetTreeItemModel();
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the modal view path is set, then
        /// creates a per-language editor for the name and the description.
        /// </summary>
        public KnowledgeBaseCategoryVM(List<LanguageCode> avalaibleLanguages) : this()
        {
            Name = new TranslationInlineVM(avalaibleLanguages);
            Description = new TranslationInlineVM(avalaibleLanguages);
        }
        public void TryFillEmptyTranslations()
        {
            // The null checks cover instances built without languages, where both editors are
            // still null.
            Name?.TryFillEmptyEntries();
            Description?.TryFillEmptyEntries();
        }
        public KnowledgeBaseCategoryVM() : base("KnowledgeBaseCategories/EditableKnowledgeBaseCategoryView")
        {

        }


    }
}
