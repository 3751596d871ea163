/*
 * Edit model for a person absence type, shown in a modal view. Name and Description each exist
 * three ways: as a translation id, as a translated display string and as an inline editor for
 * per-language text. The validation attributes sit on the id and on the editors.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Core.Permission;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.PersonAbsenceType
{
    public class PersonAbsenceTypeVM : ModalContentVM
    {
        public Guid? Id { get; set; }

        public PersonAbsenceTypeCode? SystemTypeCode { get; set; }

        [Display(Name = "Name")]
        [Required]
        public Guid? NameId { get; set; }

        [Display(Name = "Name")]
        public string NameTranslated { get; set; }


        [Display(Name = "Name")]
        [TranslationRequired]
        public TranslationInlineVM Name { get; set; }

        [Display(Name = "Description")]
        public string DescriptionTranslated { get; set; }

        [Display(Name = "Description")]
        public Guid? DescriptionId { get; set; }

        [Display(Name = "Description")]
        [TranslationMaxLength(512)]
        public TranslationInlineVM Description { get; set; }

        /// <summary>
        /// True exactly when SystemTypeCode holds a value; it has no setter.
        /// </summary>
        [Display(Name = "Predefined")]
        public bool IsPredefined => SystemTypeCode.HasValue;


        public PersonAbsenceTypeVM() : base("PersonAbsenceTypes/PersonAbsenceTypeView") { }
        /// <summary>
        /// Only this constructor creates the Name and Description editors from the given languages;
        /// the parameterless one leaves both null.
        /// </summary>
        public PersonAbsenceTypeVM(List<LanguageCode> avalaibleLanguages) : this() {

            Name = new TranslationInlineVM(avalaibleLanguages);
            Description = new TranslationInlineVM(avalaibleLanguages);
        }
    }
}
