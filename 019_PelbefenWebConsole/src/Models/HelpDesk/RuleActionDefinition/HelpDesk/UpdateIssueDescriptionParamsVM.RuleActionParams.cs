/*
 * Holds the new text and the placement flags for the rule action with code 44, which edits an
 * issue description. PlaceHolderFields is not stored; Translate builds it for the HelpDesk module.
 */
using Newtonsoft.Json;

using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class UpdateIssueDescriptionParamsVM : BaseRuleActionParamsVM
    {

        [Display(Name = "Content")]
        [Required(ErrorMessage = "Content is required!")]
        public string Content { get; set; }

        /// <summary>
        /// The four placement flags are independent booleans, all false by default; no code here
        /// lets only one of them be set.
        /// </summary>
        [Display(Name = "Replace all")]
        public Boolean ReplaceAll { get; set; } = false;

        [Display(Name = "Insert before")]
        public Boolean InsertBefore { get; set; } = false;

        [Display(Name = "Insert after")]
        public Boolean InsertAfter { get; set; } = false;

        [Display(Name = "Insert beetween")]
        public Boolean InsertBetween { get; set; } = false;

        /// <summary>
        /// Optional to validation, unlike Content; StartTag and EndTag are stored as plain text.
        /// </summary>
        [Display(Name = "Start tag")]
        public string StartTag { get; set; }

        [Display(Name = "End tag")]
        public string EndTag { get; set; }

        [JsonIgnore]
        public PlaceholderFieldsVM PlaceHolderFields { get; set; }

        /// <summary>
        /// A fixed code, returned by an expression-bodied property and not stored in the JSON
        /// state.
        /// </summary>
        public override int ActionType => 44;

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<UpdateIssueDescriptionParamsVM>(value);
        }

        public UpdateIssueDescriptionParamsVM()
            : base()
        {
        }

        public override void Translate(Microsoft.Extensions.Localization.IStringLocalizer localizer, ApiContext apiContext)
        {
            // A new instance on every call, so translating again drops the earlier placeholder
            // data.
            PlaceHolderFields = new PlaceholderFieldsVM();
            PlaceHolderFields.InitializeAsync(localizer, apiContext, Pelbefen.Shared.Common.MHModule.HelpDesk);
        }
    }
}
