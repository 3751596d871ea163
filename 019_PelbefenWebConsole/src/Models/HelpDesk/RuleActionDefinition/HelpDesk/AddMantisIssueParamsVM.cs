/*
 * Collects what a rule action needs to file an issue in Mantis: server URL, API token, project,
 * category, summary and description, plus optional priority, severity, handler and an attachment
 * flag. Validation attributes enforce the required fields. Placeholder fields are built only when
 * Translate runs and are never written to JSON.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AddMantisIssueParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => (int)RuleActionTypeEnum.MantisAddIssue;

        public override AddMantisIssueParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AddMantisIssueParamsVM>(value);
        }

        /// <summary>
        /// Starts as null despite its non-nullable type and gets a value only in Translate.
        /// JsonIgnore keeps it out of the stored parameters, so a model returned by FromJson has it
        /// null again.
        /// </summary>
        [JsonIgnore]
        public PlaceholderFieldsVM PlaceHolderFields { get; set; } = null!;

        public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
        {
            // Each call creates a new instance, so repeated Translate calls share no placeholder
            // state.
            PlaceHolderFields = new PlaceholderFieldsVM();
            PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk);
        }

        [Display(Name = "Mantis URL")]
        [Required(ErrorMessage = "Mantis URL is required!")]
        public string? BaseUrl { get; set; }

        [Display(Name = "API token")]
        [Required(ErrorMessage = "API token is required!")]
        public string? ApiToken { get; set; }

        /// <summary>
        /// Because the range starts at 1, the unset default 0 fails with the "required" message;
        /// for example, 0 is rejected and 7 passes.
        /// </summary>
        [Display(Name = "Project ID")]
        [Range(1, int.MaxValue, ErrorMessage = "Project ID is required!")]
        public int ProjectId { get; set; }

        [Display(Name = "Category")]
        [Required(ErrorMessage = "Category is required!")]
        public string? Category { get; set; }

        [Display(Name = "Summary")]
        [Required(ErrorMessage = "Summary is required!")]
        public string? Summary { get; set; }

        [Display(Name = "Description")]
        [Required(ErrorMessage = "Description is required!")]
        public string? Description { get; set; }

        [Display(Name = "Priority")]
        public string? Priority { get; set; }

        [Display(Name = "Severity")]
        public string? Severity { get; set; }

        [Display(Name = "Assignee (Mantis username)")]
        public string? Handler { get; set; }

        [Display(Name = "Include attachments")]
        public bool IncludeAttachments { get; set; }
    }
}
