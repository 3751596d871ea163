/*
 * Parameter model for the action that sets a ticket's impact. It holds one required id and returns
 * SetTicketImpact as its action code.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class SetIssueImpactParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Nullable so an unselected impact is null and triggers the Required message.
        /// </summary>
        [Display(Name = "Impact")]
        [Required(ErrorMessage = "Impact is required!")]
        public Guid? IssueImpactId { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.SetTicketImpact;
            }
        }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SetIssueImpactParamsVM>(value);
        }
    }
}
