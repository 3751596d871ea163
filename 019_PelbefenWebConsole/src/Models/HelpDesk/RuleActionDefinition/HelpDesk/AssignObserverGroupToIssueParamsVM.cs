/*
 * Picks the observer groups a rule assigns to a ticket, either directly or through a CI relation
 * type. FromJson adds the single ObserverGroupId to the ObserverGroupIds list so that the list
 * also holds it.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AssignObserverGroupToIssueParamsVM : BaseRuleActionParamsVM
    {
        [Display(Name = "Observer group")]
        public Guid? ObserverGroupId { get; set; }

        [Display(Name = "Observer group")]
        public List<Guid>? ObserverGroupIds { get; set; }

        [Display(Name = "User group related to CI given relation")]
        public Guid? UserGroupRelatedToCIRelationTypeId { get; set; }
        public override int ActionType => (int)RuleActionTypeEnum.AssignObserverGroupToTicket;
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            var model = JsonConvert.DeserializeObject<AssignObserverGroupToIssueParamsVM>(value);
            if (model.ObserverGroupId != null)
            {
                // The check is true when the list is null or lacks the id. With id A and no list,
                // a new list [A] is made; [B] becomes [B, A]; [A] gets nothing added, so no
                // duplicate appears.
                if (!(model.ObserverGroupIds?.Any(x=>x == model.ObserverGroupId.Value)) ?? true)
                {
                    (model.ObserverGroupIds ??= new List<Guid>()).Add(model.ObserverGroupId.Value);
                }
            }
            return model;
        }
    }
}
