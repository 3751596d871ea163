/*
 * Editable communication channel modal model with a translatable name. NameId is required and
 * carries its own error message. The inline Name editor must hold a translation.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;

namespace Pelbefen.Web.Console.Models.HelpDesk.CommunicationChannel
{
    public class CommunicationChannelVM : ModalContentVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        public string NameTranslated { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public Guid? NameId { get; set; }

        [Display(Name = "Name")]
        [TranslationRequired]
        public TranslationInlineVM Name { get; set; }

        public Guid? SystemCode { get; set; }

        public CommunicationChannelVM() : base("CommunicationChannels/EditableCommunicationChannelView")
        {
        }

        /// <summary>
        /// Builds an empty name editor for the given languages. The parameterless constructor
        /// leaves Name null for model binding.
        /// </summary>
        public CommunicationChannelVM(List<LanguageCode> avalaibleLanguages) : this()
        {
            Name = new TranslationInlineVM(avalaibleLanguages);
        }
    }
}
