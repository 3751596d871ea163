/*
 * Configures assigning an assignee group, and optionally a person, to a ticket, with three flags
 * about how a person is picked. Only the group is required, and FromJson restores the concrete
 * type with Newtonsoft.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AssignAssigneeGroupAndPersonToIssueParamsVM : BaseRuleActionParamsVM
    {
        [Display(Name = "Assignee group")]
        [Required(ErrorMessage = "Assignee group is required!")]
        public Guid? AssigneeGroupId { get; set; }

        [Display(Name = "Assignee person")]
        public Guid? AssigneePersonId { get; set; }

        /// <summary>
        /// These are plain bools, so each flag reads as false when it is missing from stored JSON.
        /// </summary>
        public bool NotAssignAbsentPersonWithoutSubstitute { get; set; }
        public bool AssignPersonWithFewestOpenIssues { get; set; }
        public bool AssignPersonsSequentially { get; set; }

        public override int ActionType => (int)RuleActionTypeEnum.AssignAssigneeGroupAndPersonToTicket;
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<AssignAssigneeGroupAndPersonToIssueParamsVM>(value);
        }
    }
}
