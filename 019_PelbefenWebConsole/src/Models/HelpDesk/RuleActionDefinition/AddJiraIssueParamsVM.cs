/*
 * Holds the parameters of a rule action that creates a Jira issue: project, issue type, optional
 * priority, summary and description, all kept as strings and restored by FromJson.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.ApiClient;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class AddJiraIssueParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => 100;

        [Required] [Display(Name = "Project")] public string ProjectId { get; set; }
        [Required] [Display(Name = "Type")] public string IssueTypeId { get; set; }
        /// <summary>
        /// Priority is the only text field here without Required, so an empty or missing value
        /// passes validation.
        /// </summary>
        [Display(Name = "Priority")] public string IssuePriorityId { get; set; }
        [Required] [Display(Name = "Summary")] public string Summary { get; set; }
        [Required]
        [Display(Name = "Description")]
        public string Description { get; set; }

        public PlaceholderFieldsVM? PlaceHolderFields { get; set; }

        /// <summary>
        /// Translate builds a new placeholder list for the HelpDesk module, overwriting whatever
        /// PlaceHolderFields held, including a value read by FromJson.
        /// </summary>
        public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
        {
            PlaceHolderFields = new PlaceholderFieldsVM();
            PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk);
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AddJiraIssueParamsVM>(value);
        }
    }
}
