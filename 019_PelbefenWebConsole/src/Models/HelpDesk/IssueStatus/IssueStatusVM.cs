/*
 * Edit model for an issue status in its modal view. Along with its translatable name and color, it
 * sets whether the status closes the issue, whether comments are allowed, its order, and an
 * external key.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueStatus
{
    public class IssueStatusVM : ModalContentVM
    {

        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        public string? NameTranslated { get; set; }

        /// <summary>
        /// Required on a nullable Guid only rejects null, so an empty Guid still passes, and the
        /// default error message is used.
        /// </summary>
        [Required]
        [Display(Name = "Name")]
        public Guid? NameId { get; set; }

        [Display(Name = "Name")]
        [TranslationRequired]
        public TranslationInlineVM? Name { get; set; }

        [Display(Name = "Color")]
        public string? Color { get; set; }

        [Display(Name = "Is issue closing")]
        public bool IsClosing { get; set; }

        [Display(Name = "Available for comment")]
        public bool AvailableForComment { get; set; }

        [Display(Name = "Order index")]
        public int? OrderIndex { get; set; }

        [Display(Name = "External key")]
        public string? ExternalKey { get; set; }

        public IssueStatusVM() : base("IssueStatuses/EditableIssueStatusView")
        {
            // New statuses default to white, in hex form.
            Color = "#FFFFFF";
        }

        /// <summary>
        /// Runs the parameterless constructor, then creates translation slots for the given
        /// languages.
        /// </summary>
        public IssueStatusVM(List<LanguageCode> avalaibleLanguages) : this()
        {
            Name = new TranslationInlineVM(avalaibleLanguages);
        }
    }
}
