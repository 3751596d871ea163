/*
 * Parameter model for the action that sets a ticket's status. It holds one required id and returns
 * SetTicketStatus as its action code.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class SetIssueStatusParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// A nullable Guid makes an empty choice null, which Required rejects.
        /// </summary>
        [Display(Name = "Status")]
        [Required(ErrorMessage = "Status is required!")]
        public Guid? IssueStatusId { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.SetTicketStatus;
            }
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SetIssueStatusParamsVM>(value);
        }
    }
}
