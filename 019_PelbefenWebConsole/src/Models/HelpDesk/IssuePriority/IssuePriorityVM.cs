/*
 * Edit model for an issue priority in its modal view, with a translatable name, a weight, a color
 * and an external key.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssuePriority
{
    public class IssuePriorityVM : ModalContentVM
    {

        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        public string? NameTranslated { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public Guid? NameId { get; set; }

        [Display(Name = "Name")]
        [TranslationRequired]
        public TranslationInlineVM? Name { get; set; }

        /// <summary>
        /// A null weight fails Required, and values outside 0 to 10 fail Range.
        /// </summary>
        [Required]
        [Range(0, 10)]
        [Display(Name = "Weight")]

        public int? Weight { get; set; }

        [Display(Name = "Color")]
        public string? Color { get; set; }

        [Display(Name = "External key")]
        public string? ExternalKey { get; set; }

        public IssuePriorityVM() : base("IssuePriorities/EditableIssuePriorityView")
        {
            // New priorities default to white, in hex form.
            Color = "#FFFFFF";
        }

        /// <summary>
        /// Runs the parameterless constructor first, then gives Name one slot for each available
        /// language.
        /// </summary>
        public IssuePriorityVM(List<LanguageCode> avalaibleLanguages) : this()
        {
            Name = new TranslationInlineVM(avalaibleLanguages);
        }
    }
}
