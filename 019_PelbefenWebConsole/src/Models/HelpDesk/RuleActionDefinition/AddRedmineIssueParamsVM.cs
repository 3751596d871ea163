/*
 * Holds the parameters of a rule action that creates a Redmine issue, restored from stored JSON by
 * FromJson.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Shared.Common;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class AddRedmineIssueParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => 17;
        /// <summary>
        /// Tracker, subject and project are required strings; no format check applies to the ids.
        /// </summary>
        [Display(Name = "Tracker"), Required]
        public string TrackerId { get; set; }
        [Display(Name = "Subject"), Required]
        public string Subject { get; set; }
        [Display(Name = "Project"), Required]
        public string ProjectId { get; set; }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AddRedmineIssueParamsVM>(value);
        }
        /// <summary>
        /// When the stored JSON lacks these keys, FromJson keeps the initializer values, so such a
        /// record yields PreventDuplicates true and UniqueFieldName "subject".
        /// </summary>
        [Display(Name = "Prevent duplicates")]
        public bool PreventDuplicates { get; set; } = true;
        [Display(Name = "Unique field name")]
        public string UniqueFieldName { get; set; } = "subject";
    }
}
