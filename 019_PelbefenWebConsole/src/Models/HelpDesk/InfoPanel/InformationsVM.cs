/*
 * Information panel modal model with translatable title and content. Each has a display string, a
 * required id and an inline editor. Only the content editor is marked TranslationRequired.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;

namespace Pelbefen.Web.Console.Models.HelpDesk.InfoPanel
{
    public class InformationsVM : ModalContentVM
    {
        [Display(Name = "Title")]
        public string TitleTranslated { get; set; }

        [Required]
        [Display(Name = "Title")]
        public Guid? TitleId { get; set; }

        [Display(Name = "Title")]
        public TranslationInlineVM Title { get; set; }

        [Display(Name = "Content")]
        public string ContentTranslated { get; set; }

        [Required]
        [Display(Name = "Content")]
        public Guid? ContentId { get; set; }

        [Display(Name = "Content")]
        [TranslationRequired]
        public TranslationInlineVM Content { get; set; }

        public InformationsVM() : base("InfoPanels/InformationView")
        {
        }

        /// <summary>
        /// Prepares empty title and content editors for each language. The parameterless
        /// constructor leaves both null.
        /// </summary>
        public InformationsVM(List<LanguageCode> avalaibleLanguages) : this()
        {
            Content = new TranslationInlineVM(avalaibleLanguages);
            Title = new TranslationInlineVM(avalaibleLanguages);
        }
    }
}
