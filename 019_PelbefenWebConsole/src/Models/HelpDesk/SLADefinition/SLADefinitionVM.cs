/*
 * Holds one SLA definition for its edit modal: translatable name and description, the action the
 * SLA measures, a schedule, and a duration split into days, hours and minutes. DurationInSeconds
 * converts between those three parts and one second count. Validate uses it to reject durations
 * that are not above zero. Display texts for the action and duration come from the optional HTML
 * localizer set on Localizer. Without it they fall back to empty or number-only text.
 */
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Controllers;

namespace Pelbefen.Web.Console.Models.HelpDesk.SLADefinition
{
    public class SLADefinitionVM : ModalContentVM, IValidatableObject, IPelbefenCloneable
    {
        public Guid? Id { get; set; }

        [Display(Name = "Active")]
        public bool IsActive { get; set; }

        /// <summary>
        /// The name appears in several forms. Only Name, the per-language editor, carries the
        /// TranslationRequired and TranslationMaxLength(255) checks.
        /// </summary>
        [Display(Name = "Name")]
        public Guid? NameId { get; set; }

        public string NameOld { get; set; }

        [Display(Name = "Name")]
        public string NameTranslated { get; set; }

        [Display(Name = "Name")]
        [TranslationRequired]
        [TranslationMaxLength(255)]
        public TranslationInlineVM Name { get; set; }

        [Display(Name = "Action")]
        public SLADefinitionAction SLAAction { get; set; }

        [Display(Name = "Action")]
        public string SLAActionDisplay
        {
            get
            {
                // Any action other than Response is shown as "Resolution". With no Localizer the
                // text is empty.
                return SLAAction == SLADefinitionAction.Response ? Localizer?["Response"].Value ?? "" : Localizer?["Resolution"].Value ?? "";
            }
        }

        /// <summary>
        /// The description's per-language editor, Description, is limited to 1024 characters, but
        /// nothing requires it.
        /// </summary>
        [Display(Name = "Description")]
        public Guid? DescriptionId { get; set; }

        public string DescriptionOld { get; set; }

        [Display(Name = "Description")]
        public string DescriptionTranslated { get; set; }

        [Display(Name = "Description")]
        [TranslationMaxLength(1024)]
        public TranslationInlineVM Description { get; set; }

        [Display(Name = "Position")]
        public int OrderIndex { get; set; }

        public int DurationDays { get; set; }

        public int DurationHours { get; set; }

        public int DurationMinutes { get; set; }

        /// <summary>
        /// Picks the largest non-zero unit and keeps every smaller unit, even zeros. For example, 1
        /// day 0 h 5 min gives "1 days 0 hours 5 minutes", 2 h 30 min gives "2 hours 30 minutes",
        /// and 45 min gives "45 minutes". Without a Localizer the unit words are blank.
        /// </summary>
        public string DurationDisplay => $"{(DurationDays > 0 ? $"{DurationDays} {Localizer?["days"].Value} {DurationHours} {Localizer?["hours"].Value} {DurationMinutes} {Localizer?["minutes"].Value}" : DurationHours > 0 ? $"{DurationHours} {Localizer?["hours"].Value} {DurationMinutes} {Localizer?["minutes"].Value}" : $"{DurationMinutes} {Localizer?["minutes"].Value}")}";
        private int _DurationInSeconds { get; set; }
        /// <summary>
        /// Not set by any constructor. Callers assign it before reading SLAActionDisplay or
        /// DurationDisplay, or those return fallback text.
        /// </summary>
        public IHtmlLocalizer<SharedResource> Localizer { get; set; }

        public SLADefinitionVM() : base("SLADefinitions/EditableSLADefinitionView") { }

        /// <summary>
        /// Starts Name and Description as translation editors for the given languages. The
        /// parameterless constructor leaves both null.
        /// </summary>
        public SLADefinitionVM(List<LanguageCode> avalaibleLanguages) : this()
        {
            Name = new TranslationInlineVM(avalaibleLanguages);
            Description = new TranslationInlineVM(avalaibleLanguages);
        }

        [Display(Name = "Duration")]
        public int DurationInSeconds
        {
            // The getter sums the parts: 1 day 2 h 30 min gives 86400 + 7200 + 1800 = 95400. The
            // setter splits 95400 back into 1, 2 and 30. Seconds under a minute are dropped, so
            // setting 90 reads back as 60. Hours set directly above 23 still add up correctly in
            // the getter.
            get =>
                (int)new TimeSpan(DurationDays, DurationHours, DurationMinutes, 0, 0).TotalSeconds;
            set
            {
                var duration = TimeSpan.FromSeconds(value);
                DurationDays = duration.Days;
                DurationHours = duration.Hours;
                DurationMinutes = duration.Minutes;
            }
        }

        [Display(Name = "ScheduleDefinition")]
        [Required(ErrorMessage = "Schedule definition is required!")]
        public Guid? ScheduleDefinitionId { get; set; }

        /// <summary>
        /// Because the check reads DurationInSeconds, 0 days 0 h 0 min yields exactly one error.
        /// Its message is localized through IStringLocalizer&lt;SLADefinitionsController&gt;,
        /// resolved from the validation context's services.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (DurationInSeconds <= 0)
            {
                var localizer = validationContext.GetService<IStringLocalizer<SLADefinitionsController>>();
                yield return new ValidationResult(localizer["Duration must be greater than 0"].Value);
            }
        }
    }

}
