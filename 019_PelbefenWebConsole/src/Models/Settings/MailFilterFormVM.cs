/*
 * View models for the mail filter modal: MailFilterFormVM pairs the MailFilterVM being edited with
 * the selectable filter types, and both point at the MailFilters/MailFilterView content.
 * AvalaibleFilterTypes stays null until Initialize is called with a localizer.
 */
using Pelbefen.Web.Console.Controllers;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class MailFilterFormVM : ModalContentVM
    {
        public MailFilterVM Filter { get; set; } = new MailFilterVM();

        public MailFilterFormVM() : base("MailFilters/MailFilterView")
        {
        }

        public void Initialize(IStringLocalizer<MailFiltersController> localizer)
        {
            // Option values are the enum's integer written as text, so a chosen option binds back
            // to FilterType by number, while the localized labels become the display text.
            AvalaibleFilterTypes = new SelectList(new[]
            {
                new SelectListItem(localizer["Adres filter"].Value, ((int)Shared.MailFilterType.AddressFilter).ToString()),
                new SelectListItem(localizer["Domain filter"].Value, ((int)Shared.MailFilterType.DomainFilter).ToString()),
            }, "Value", "Text");
        }
        public SelectList AvalaibleFilterTypes { get; private set; }
    }

    public class MailFilterVM : ModalContentVM
    {
        public MailFilterVM() : base("MailFilters/MailFilterView") { }

        public Guid Id { get; set; }

        [Display(Name = "Entry"), Required, MinLength(2)]
        public string Entry { get; set; }

        [Display(Name = "Filter type")]
        public Shared.MailFilterType FilterType { get; set; }
    }
}
