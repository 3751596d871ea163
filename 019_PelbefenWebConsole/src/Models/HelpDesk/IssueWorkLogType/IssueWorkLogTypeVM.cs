/*
 * Backs the editor for a work-log type that may sit under a parent type, and also acts as a tree
 * node and a drop-down tree item. The language-list constructor adds the inline name translation
 * editor, and TryFillEmptyTranslations works on that editor when it exists. GetTreeItemModel
 * converts the node into the item model the drop-down tree uses.
 */
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Kendo.Mvc.UI;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLogType
{
    public class IssueWorkLogTypeVM : ModalContentVM, ITreeNode, IDropDownTreeItemModel
    {
        public Guid? Id { get; set; }
        [Display(Name = "Name")]
        public string NameTranslated { get; set; }
        [Display(Name = "Name")]
        public string? FullPathNameTranslated { get; set; }
        [Required]
        [Display(Name = "Name")]
        public Guid? NameId { get; set; }
        [Display(Name = "Name")]
        [TranslationRequired]
        public TranslationInlineVM Name { get; set; }
        [Display(Name = "Parent worklog type")]
        public Guid? ParentId { get; set; }

        public Guid? FullPathNameId { get; set; }

        public IssueWorkLogTypeVM():base("IssueWorkLogType/EditableIssueWorkLogTypeView")
        {
        }

        /// <summary>
        /// Chains to this() so the editor view string reaches the base before the translation
        /// editor is created.
        /// </summary>
        public IssueWorkLogTypeVM(List<LanguageCode> avalaibleLanguages):this()
        {
            Name = new TranslationInlineVM(avalaibleLanguages);
        }            

        /// <summary>
        /// Does nothing when Name was never created, as with models built by the parameterless
        /// constructor.
        /// </summary>
        public void TryFillEmptyTranslations()
        {
            Name?.TryFillEmptyEntries();
            
        }

        /// <summary>
        /// Id and Value both hold the id as text. With a null Id both become empty strings, since a
        /// null Nullable&lt;Guid&gt; formats as "".
        /// </summary>
        public DropDownTreeItemModel GetTreeItemModel()
        {
            return new DropDownTreeItemModel()
            {
                Id=this.Id.ToString(),
                Text = this.NameTranslated,
                Value = this.Id.ToString()
            };
        }
    }
}
