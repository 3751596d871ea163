/*
 * Marks the rule action that adds an access permission list to a ticket from a permission group.
 * It declares no fields, so FromJson restores only what the base members carry, and with no ToJson
 * override, serialization is left to the base class.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AddAccessPermissionListToIssueBasedOnPermissionGroupVM : BaseRuleActionParamsVM
    {
        public override int ActionType => (int)RuleActionTypeEnum.AddAccessPermissionListToTicketBasedOnPermissionGroup;
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<AddAccessPermissionListToIssueBasedOnPermissionGroupVM>(value);
        }
    }
}
