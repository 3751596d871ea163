/*
 * Holds the parameters of a rule action that adds a comment to a Jira issue: the comment Body,
 * whether attachments go with it, and a placeholder list for the editor.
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
    public class AddJiraCommentParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => 101;

        [Required] [Display(Name = "Body")] public string Body { get; set; }

        public PlaceholderFieldsVM? PlaceHolderFields { get; set; }

        [Required]
        [Display(Name = "With attachments")]
        public bool WithAttachments { get; set; }
        /// <summary>
        /// Translate replaces any PlaceHolderFields value with a fresh list initialized for the
        /// HelpDesk module, using the given localizer and API context.
        /// </summary>
        public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
        {
            PlaceHolderFields = new PlaceholderFieldsVM();
            PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk);
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AddJiraCommentParamsVM>(value);
        }
    }
}
