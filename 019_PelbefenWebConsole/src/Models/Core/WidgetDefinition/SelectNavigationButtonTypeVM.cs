/*
 * Lists the navigation button types offered for selection. GetAll builds a fresh list on each call
 * holding one entry: the Create action of the Issues controller, named through the localizer key
 * NavigationButtonNewIssue.
 */
using Pelbefen.Shared;

using System;
using System.Collections.Generic;

using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class SelectNavigationButtonTypeVM
    {
        public string? ActionName { get; set; }
        public string? ControllerName { get; set; }
        public string? RouteData { get; set; }
        public string? Name { get; set; }
        public List<WidgetNavigationButtonParametersVM>? NavigationButtons { get; set; }
        

        public static List<SelectNavigationButtonTypeVM> GetAll(IStringLocalizer localizer)
        {
            var buttons = new List<SelectNavigationButtonTypeVM>();
            // RouteData and NavigationButtons are left null for this entry.
            buttons.Add(new SelectNavigationButtonTypeVM { ActionName = "Create", ControllerName = "Issues", Name = localizer["NavigationButtonNewIssue"].Value });
            return buttons;
        }
    }
}
