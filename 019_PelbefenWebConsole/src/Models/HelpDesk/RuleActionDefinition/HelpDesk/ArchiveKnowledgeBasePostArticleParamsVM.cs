/*
 * Marks the rule action that archives a knowledge base post; it has no fields of its own, so it
 * defines only the action type and deserialization to the concrete type.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class ArchiveKnowledgeBasePostArticleParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => (int)RuleActionTypeEnum.ArchiveKbPost;
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ArchiveKnowledgeBasePostArticleParamsVM>(value);
        }
    }
}
