/*
 * Lists which workflow stage actions a rule adds to an issue and for whom: explicit person ids,
 * persons picked by integer context values, or a flag covering all current stage actions. All
 * lists are nullable and are serialized as they are with Newtonsoft.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AddWorflowStageActionToIssueParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => (int)RuleActionTypeEnum.AddWorflowStageActionToIssue;

        [Display(Name = "Workflow stage actions")]
        public List<Guid>? WorkFlowStageActionIds { get; set; }

        /// <summary>
        /// Nullable, so stored JSON can leave it unset, which stays distinct from an explicit
        /// false.
        /// </summary>
        public bool? AllCurrentIssueWorkflowStageActions { get; set; }
        [Display(Name = "Persons")]
        public List<Guid>? PersonIds { get; set; }

        [Display(Name = "Persons assigned to issue with context")]
        public List<int>? PersonAssignToIssueInContexts { get; set; }
        public override AddWorflowStageActionToIssueParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AddWorflowStageActionToIssueParamsVM>(value);
        }
        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
