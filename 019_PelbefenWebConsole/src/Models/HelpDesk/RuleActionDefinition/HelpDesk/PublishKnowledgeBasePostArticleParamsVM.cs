/*
 * A parameter model with no fields of its own; it reports its action type and is rebuilt from JSON
 * by FromJson.
 */
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class PublishKnowledgeBasePostArticleParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => 140;

        /// <summary>
        /// Returns a new instance and leaves the one it is called on unchanged.
        /// </summary>
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PublishKnowledgeBasePostArticleParamsVM>(value)!;
        }
    }
}
