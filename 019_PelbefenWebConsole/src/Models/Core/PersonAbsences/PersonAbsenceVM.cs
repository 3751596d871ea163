/*
 * Edit model for one person absence, shown in a modal view. It carries the person, the absence
 * type and an optional substitute both as objects and as ids, plus start, end and comment. Data
 * annotations check presence, and Validate adds the cross-field rule on the dates.
 */
namespace Pelbefen.Web.Console.Models.Core.PersonAbsences
{
    using Pelbefen.Web.Console.Models.Core.Person;
    using System.ComponentModel.DataAnnotations;

    public class PersonAbsenceVM : ModalContentVM, IValidatableObject
    {
        public Guid Id { get; set; }
        [Display(Name = "Person")]
        public PersonVM? Person { get; set; }
        [Display(Name = "Person")]
        public Guid PersonId { get; set; }
        [Display(Name = "Person")]
        public string PersonName { get; set; }

        [Display(Name = "Absence start")]
        public DateTime AbsenceStart { get; set; }

        [Display(Name = "Absence end")]
        [Required]
        public DateTime? AbsenceEnd { get; set; }
        
        [Display(Name = "Absence type")]
        public PersonAbsenceType.PersonAbsenceTypeVM? AbsenceType { get; set; }
        [Display(Name = "Absence type")]
        public Guid AbsenceTypeId { get; set; }

        [Display(Name = "Substitute")]
        public PersonVM? Substitute { get; set; }
        [Display(Name = "Substitute")]
        public Guid? SubstituteId { get; set; }

        [Display(Name = "Comment")]
        public string? Comment { get; set; }

        public PersonAbsenceVM() : base("PersonAbsences/PersonAbsenceView")
        {
        }

        /// <summary>
        /// Adds one error, bound to AbsenceEnd, when the end is not strictly after the start. A
        /// null end adds nothing here because Required reports it. An end equal to the start, for
        /// example both at 08:00 on the same day, is rejected.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if(AbsenceEnd != null)
            {
                if (AbsenceEnd <= AbsenceStart)
                {
                    yield return new ValidationResult("Absence end hast to be greather than absence start.", new[] { "AbsenceEnd" });
                }

            }
        }
    }
}
