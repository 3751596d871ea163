/*
 * Edit model for one person duty, shown in a modal view. Both dates are required by annotations,
 * and Validate checks their order with a localized message.
 */
namespace Pelbefen.Web.Console.Models.Core.PersonDuties
{
    using Microsoft.Extensions.Localization;
    using Pelbefen.Shared.Common;
    using System.ComponentModel.DataAnnotations;

    public class PersonDutyVM : ModalContentVM, IValidatableObject
    {
        public Guid Id { get; set; }
        [Display(Name = "Person")]
        public Person.PersonVM? Person { get; set; }
        [Display(Name = "Person")]
        public Guid PersonId { get; set; }
        [Display(Name = "Person")]
        public string PersonName { get; set; }

        [Display(Name = "Duty start")]
        [Required(ErrorMessage = "Duty start is required!")]
        public DateTime? DutyStart { get; set; }

        [Display(Name = "Duty end")]
        [Required(ErrorMessage = "Duty end is required!")]
        public DateTime? DutyEnd { get; set; }

        [Display(Name = "Comment")]
        public string? Comment { get; set; }

        public PersonDutyVM() : base("PersonDuties/PersonDutyView") { }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Fetches the localizer for this type from the validation context's services; the
            // message below is looked up using its English text as the key.
            var _localizer = (IStringLocalizer)validationContext.GetService(typeof(IStringLocalizer<PersonDutyVM>));
            // A lifted comparison with a null DutyStart yields false, so no error comes from here
            // in that case, and Required covers it instead. An end equal to the start is an error.
            if (DutyEnd != null && DutyEnd <= DutyStart)
            {
                yield return new ValidationResult(_localizer["Duty end has to be greater than duty start."], new string[] { nameof(DutyEnd) });
            }
        }
    }
}
