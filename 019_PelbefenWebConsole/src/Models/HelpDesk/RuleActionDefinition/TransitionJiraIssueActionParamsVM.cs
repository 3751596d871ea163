/*
 * Parameter model for the TransitionJiraTicket action: one status id that the ticket moves to.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class TransitionJiraIssueActionParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => (int)RuleActionTypeEnum.TransitionJiraTicket;
        /// <summary>
        /// StatusId is a non-nullable Guid, so it always holds a value. When absent from the JSON,
        /// it keeps the type's default.
        /// </summary>
        [Required]
        [Display(Name = "Status")]
        public Guid StatusId { get; set; }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<TransitionJiraIssueActionParamsVM>(value);
        }
    }
}
