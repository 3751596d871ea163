/*
 * Carries the one setting of a rule action that adds an issue's author to a mail filter, plus the
 * option list the form offers for it. FromJson restores FilterType from stored JSON, but
 * AvalaibleFilterTypes is built only by Initialize and stays null until that is called.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class AddIssueAuthorToMailFilterParamsVM : BaseRuleActionParamsVM
    {
        [Display(Name = "Filter type")]
        public MailFilterType FilterType { get; set; }
        public override int ActionType => 76;
        public SelectList AvalaibleFilterTypes { get; private set; }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AddIssueAuthorToMailFilterParamsVM>(value);
        }
        public AddIssueAuthorToMailFilterParamsVM Initialize(IStringLocalizer<MailFiltersController> localizer)
        {
            // The two options submit the strings "0" and "1" as their values, with localized
            // labels; Initialize returns the same instance so it can be chained after construction
            // or after FromJson.
            this.AvalaibleFilterTypes = new SelectList(
                    new[]
                    {
                        new SelectListItem(localizer["Adres filter"].Value, 0.ToString()),
                        new SelectListItem(localizer["Domain filter"].Value, 1.ToString()),
                    },
                    "Value", "Text"
                );
            return this;
        }
    }
}
