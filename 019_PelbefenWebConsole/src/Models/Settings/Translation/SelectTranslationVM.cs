/*
 * Modal form model for picking one translation by its id, rendered through the
 * Translations/SelectTranslationView view.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.Translation
{
    public class SelectTranslationVM : ModalContentVM
    {
        public SelectTranslationVM() : base("Translations/SelectTranslationView")
        {
        }

        /// <summary>
        /// Nullable, so a form with nothing picked binds null and then fails the Required check.
        /// </summary>
        [Required]
        [Display(Name = nameof(Translation))]
        public Guid? SelectedId { get; set; }
    }
}
