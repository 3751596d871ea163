/*
 * Names the single person, picked by an integer context value, whose access permission list the
 * rule action adds to a ticket. Deserialization is its only custom behaviour.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AddPersonAccessPermissionListToIssueParamsVM : BaseRuleActionParamsVM
    {
  
        /// <summary>
        /// Nullable, so an unselected value fails Required instead of defaulting to 0.
        /// </summary>
        [Display(Name = "Person assign to issue in context")]
        [Required(ErrorMessage = "Person is required!")]
        public  int? PersonAssignToIssueInContext { get; set; }
        public override int ActionType => (int)RuleActionTypeEnum.AddPersonAccessPermissionListToTicket;
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<AddPersonAccessPermissionListToIssueParamsVM>(value);
        }
    }
}
