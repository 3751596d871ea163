/*
 * Parameter model for the action that sets a ticket's priority. It holds one required id and is
 * restored from JSON through FromJson.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class SetIssuePriorityParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Nullable so that a missing priority binds as null and fails Required.
        /// </summary>
        [Display(Name = "Priority")]
        [Required(ErrorMessage = "Priority is required!")]
        public Guid? IssuePriorityId { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.SetTicketPriority;
            }
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SetIssuePriorityParamsVM>(value);
        }
    }
}
