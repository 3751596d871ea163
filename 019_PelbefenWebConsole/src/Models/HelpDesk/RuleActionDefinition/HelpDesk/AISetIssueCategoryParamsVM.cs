/*
 * Holds the settings of the AI issue-category rule action, a request URL that round-trips through
 * Newtonsoft JSON via FromJson and ToJson, while ActionType ties the model to its enum value.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AISetIssueCategoryParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => (int)RuleActionTypeEnum.AISetIssueCategory;

        [Display(Name = "Request url")]
        public string? RequestUrl { get; set; }

        /// <summary>
        /// The covariant return type gives callers the concrete model without a cast.
        /// </summary>
        public override AISetIssueCategoryParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AISetIssueCategoryParamsVM>(value);
        }
        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
