/*
 * Parameter model for the action that sets a ticket's urgency. It holds one required id and is
 * round-tripped through JSON.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class SetIssueUrgencyParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Nullable so that no urgency binds as null and fails Required.
        /// </summary>
        [Display(Name = "Urgency")]
        [Required(ErrorMessage = "Urgency is required!")]
        public Guid? IssueUrgencyId { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.SetTicketUrgency;
            }
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SetIssueUrgencyParamsVM>(value);
        }
    }
}
