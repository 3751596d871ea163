/*
 * Editable announcement modal model. It carries dates, translated title and content, and four ways
 * of targeting readers. The targeting is a single SelectedVisibility choice backed by three id
 * lists. DetectVisibility derives the choice from whichever list is filled.
 * UpdateModelBasedOnVisibility does the reverse and empties every list the choice does not use.
 * Initialize must run before the visibility dropdown is rendered. AvalaibleVisibilities has a
 * private setter and is assigned only there, so it stays null until then.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;

namespace Pelbefen.Web.Console.Models.HelpDesk.Announcement
{
    public class AnnouncementVM : ModalContentVM
    {
        public Guid Id { get; set; }

        [Display(Name = "Publish date")]
        public DateTime? PublishDate { get; set; }

        [Display(Name = "Expiration date")]
        public DateTime? ExpirationDate { get; set; }

        [Display(Name = "Author")]
        public Guid? AuthorId { get; set; }

        [Display(Name = "Title")]
        public string TitleTranslated { get; set; }

        /// <summary>
        /// Title and content each appear three ways: a display string, a required translation id,
        /// and an inline editor holding per-language values.
        /// </summary>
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

        [Display(Name = "Confirmation required")]
        public bool ConfirmationRequired { get; set; }

        /// <summary>
        /// Unlike the two lists below, this one starts null. DetectVisibility tolerates that
        /// through the null-conditional check.
        /// </summary>
        [Display(Name = "User conditional group")]
        public List<Guid> UserConditionalGroupIds { get; set; }

        [Display(Name = "Widget definition")]
        public Guid? WidgetDefinitionId { get; set; }

        public SelectList AvalaibleVisibilities { get; private set; }

        public AnnouncementVisibility SelectedVisibility { get; set; }

        [Display(Name = "User groups")]
        public List<Guid> UserGroupIds { get; set; } = new List<Guid>();

        [Display(Name = "Organizational structures")]
        public List<Guid> OrganizationalStructureIds { get; set; } = new List<Guid>();

        public AnnouncementVM() : base("Announcements/EditableAnnouncementView")
        {
        }

        /// <summary>
        /// Creates empty inline translation editors for each available language. The parameterless
        /// constructor leaves Title and Content null.
        /// </summary>
        public AnnouncementVM(List<LanguageCode> avalaibleLanguages) : this()
        {
            Content = new TranslationInlineVM(avalaibleLanguages);
            Title = new TranslationInlineVM(avalaibleLanguages);
        }

        [SuppressMessage("", "S3400")]
        public void Initialize(IStringLocalizer stringLocalizer)
        {
            // Option values are enum member names produced by ToString, so a posted value binds
            // back to SelectedVisibility by name. Only the display texts are localized.
            var lst = new SelectListItem[]

            {
            new SelectListItem( stringLocalizer["Everyone"].Value, AnnouncementVisibility.Default.ToString()),
            new SelectListItem(stringLocalizer["Dynamic groups"].Value, AnnouncementVisibility.DynamicGroups.ToString()),
            new SelectListItem(stringLocalizer["User group"].Value, AnnouncementVisibility.UserGroups.ToString()),
            new SelectListItem(stringLocalizer["Organizational structures"].Value, AnnouncementVisibility.OrganizationalStructures.ToString()),
            };

            AvalaibleVisibilities = new SelectList(lst, "Value", "Text");
        }

        /// <summary>
        /// Organizational structures take priority, then user groups, then dynamic groups, and
        /// Default applies when all are null or empty. For example, one user group id plus two
        /// conditional group ids yields UserGroups.
        /// </summary>
        public void DetectVisibility()
        {
            if (OrganizationalStructureIds?.Any() == true)
            {
                SelectedVisibility = AnnouncementVisibility.OrganizationalStructures;
            }
            else if (UserGroupIds?.Any() == true)
            {
                SelectedVisibility = AnnouncementVisibility.UserGroups;
            }
            else if (UserConditionalGroupIds?.Any() == true)
            {
                SelectedVisibility = AnnouncementVisibility.DynamicGroups;
            }
            else
            {
                SelectedVisibility = AnnouncementVisibility.Default;
            }
        }

        /// <summary>
        /// Because this is declared with new, a call made through a ModalContentVM reference runs
        /// the base Decode instead. Only ContentTranslated is HTML-decoded here.
        /// </summary>
        public new void Decode()
        {
            ContentTranslated = System.Web.HttpUtility.HtmlDecode(ContentTranslated);
        }

        /// <summary>
        /// Every list other than the selected one is replaced with an empty list, and Default
        /// empties all three. Running DetectVisibility afterwards gives back the same choice,
        /// unless the selected list itself was empty.
        /// </summary>
        public void UpdateModelBasedOnVisibility()
        {
            if (SelectedVisibility != AnnouncementVisibility.OrganizationalStructures)
            {
                OrganizationalStructureIds = new List<Guid>();
            }

            if (SelectedVisibility != AnnouncementVisibility.UserGroups)
            {
                UserGroupIds = new List<Guid>();
            }

            if (SelectedVisibility != AnnouncementVisibility.DynamicGroups)
            {
                UserConditionalGroupIds = new List<Guid>();
            }
        }
    }
}
