/*
 * Modal form model for creating or editing a widget definition, shown by
 * WidgetDefinitions/WidgetDefinitionView. The constructor that takes languages prepares an inline
 * translation editor for the title, which TranslationRequired validates. Initialize must be called
 * with a localizer to fill the widget type dropdown and the translated type before the view
 * renders. Parameters holds the widget-specific settings as the abstract WidgetParametersVM.
 */
using System;
using System.Collections.Generic;

using Pelbefen.Shared;
using Pelbefen.Shared.Dashboards;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.Translation;

using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetDefinitionVM : ModalContentVM
    {
        public WidgetDefinitionVM() : base("WidgetDefinitions/WidgetDefinitionView")
        {
        }

        public void Initialize(IStringLocalizer localizer)
        {
            // Each WidgetType key becomes an option whose value is the key and whose text is its
            // localized label. A fresh SelectList replaces any earlier one.
            AvalaibleWidgetTypes = new SelectList(WidgetType.GetAll().Select(c => new SelectListItem(localizer[c].Value, c)), "Value", "Text");
            if (Type != null)
            {
                TypeTranslated = localizer[Type].Value;
            }
        }

        public WidgetDefinitionVM(List<LanguageCode> avalaibleLanguages) : this()
        {
            Title = new TranslationInlineVM(avalaibleLanguages);
        }

        public Guid Id { get; set; }

        [Display(Name = "Type")]
        public string? Type { get; set; }

        [Display(Name = "Type")]
        public string? TypeTranslated { get; set; }

        [Display(Name = "Title")]
        public string? TitleTranslated { get; set; }

        [Display(Name = "Title")]
        public Guid? TitleId { get; set; }

        [Display(Name = "Title")]
        [TranslationRequired]
        public TranslationInlineVM? Title { get; set; }

        public Guid IssueTypeId { get; set; }

        public WidgetParametersVM? Parameters { get; set; }

        public SelectList? AvalaibleWidgetTypes { get; set; }
    }
}
