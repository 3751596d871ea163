/*
 * Builds the settings of a rule condition on an issue's last comment by reading JSON kept in the
 * base condition's RightOperandValue.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueLastCommentContentConditionParams : ConditionParams
    {
        public string SearchedPhrase { get; set; }
        public bool ValuesSeparatedSemicolons { get; set; }

        public IssueLastCommentContentConditionParams() { }
        public IssueLastCommentContentConditionParams(ConditionParams c) : base(c)
        {
            // Base fields are copied first; the JSON text "null" leaves p null, so the next line
            // throws.
            var p = JsonConvert.DeserializeObject<IssueLastCommentContentConditionParams>(c.RightOperandValue);
            this.SearchedPhrase = p.SearchedPhrase;
            this.ValuesSeparatedSemicolons = p.ValuesSeparatedSemicolons;
        }
    }
}
