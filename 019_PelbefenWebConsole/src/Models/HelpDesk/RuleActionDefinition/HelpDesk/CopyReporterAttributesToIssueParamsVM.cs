/*
 * Holds a rule action's parameters as a list of attribute pairs. The list starts empty, a form can
 * append rows through AddNewPair, and FromJson reads the list back from JSON.
 */
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class CopyReporterAttributesToIssueParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => 37;
        public List<AttributePairVM> Attributes { get; set; }

        public override CopyReporterAttributesToIssueParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CopyReporterAttributesToIssueParamsVM>(value)!;
        }

        /// <summary>
        /// Newtonsoft also uses this parameterless constructor, so JSON without Attributes leaves
        /// an empty list rather than null, and AddNewPair can always append.
        /// </summary>
        public CopyReporterAttributesToIssueParamsVM()
        {
            Attributes = new List<AttributePairVM>();
        }

        public void AddNewPair()
        {
            Attributes.Add(new AttributePairVM());
        }
    }
}
