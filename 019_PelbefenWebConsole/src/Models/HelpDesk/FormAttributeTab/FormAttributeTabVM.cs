/*
 * Edit model for a form attribute tab, which has a translatable label and belongs to a form. Both
 * constructors pass the same modal view path. The DTO constructor copies Id and FormId and builds
 * the label editor from the DTO's label for the given languages.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.Core.FormAttribute;

namespace Pelbefen.Web.Console.Models.HelpDesk.FormAttributeTab
{
    public class FormAttributeTabVM : ModalContentVM
    {
        public FormAttributeTabVM() : base("FormAttributeTabs/EditableFormAttributeTabView")
        {
        }


        public FormAttributeTabVM(FormAttributeTabDto dto, List<LanguageCode> avalaibleLangugaes) : base("FormAttributeTabs/EditableFormAttributeTabView")
        {
            // Only Label, Id and FormId come from the DTO here. LabelId and LabelTranslated keep
            // their defaults.
            Label = TranslationInlineVM.FromDto(dto.Label, avalaibleLangugaes);
            Id = dto.Id;
            FormId = dto.FormId;
        }

        public Guid? Id { get; set; }
        public Guid? FormId { get; set; }

        [Display(Name = "Label")]
        public string LabelTranslated { get; set; }

        [Required]
        [Display(Name = "Label")]
        public Guid? LabelId { get; set; }

        [Display(Name = "Label")]
        [TranslationRequired]
        public TranslationInlineVM Label { get; set; }
    }
}
