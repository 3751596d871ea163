/*
 * Carries no settings of its own; it only maps itself to the AI issue-subject action type and
 * serializes itself whole with Newtonsoft in both directions.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AISetIssueSubjectParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => (int)RuleActionTypeEnum.AISetIssueSubject;
        /// <summary>
        /// Returns the concrete type, so callers need no cast.
        /// </summary>
        public override AISetIssueSubjectParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AISetIssueSubjectParamsVM>(value);
        }
        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
