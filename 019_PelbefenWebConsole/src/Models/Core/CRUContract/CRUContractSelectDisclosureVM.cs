/*
 * Modal content for choosing a disclosure type and subject. The partial view path is passed to the
 * base class. Subject is required with at most 200 characters. The free-text
 * OtherDisclosureSubject, up to 500 characters, is required only for the INNA type.
 */
using Microsoft.Extensions.Localization;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.CRUContract
{
    public class CRUContractSelectDisclosureVM : ModalContentVM, IValidatableObject
    {
        public CRUContractSelectDisclosureVM() : base("CRUContracts/_SelectDisclosure")
        {
        }

        [Display(Name = nameof(Subject))]
        [Required]
        [MaxLength(200)]
        public string Subject { get; set; }

        public Shared.CRUContractDislocureType Type { get; set; }

        [MaxLength(500)]
        public string OtherDisclosureSubject { get; set; }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var localizer = (IStringLocalizer<CRUContractSelectDisclosureVM>)validationContext.GetService(typeof(IStringLocalizer<CRUContractSelectDisclosureVM>));

            // The attribute checks cover Subject. This method adds the one rule that depends on
            // Type: INNA needs a non-blank OtherDisclosureSubject.
            if (Type == Shared.CRUContractDislocureType.INNA)
            {
                if (string.IsNullOrWhiteSpace(OtherDisclosureSubject))
                    yield return new ValidationResult(localizer["OtherDisclosureSubjectRequired"], new[] { nameof(OtherDisclosureSubject) });
            }
        }
    }
}
