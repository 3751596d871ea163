using Newtonsoft.Json;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.DocumentManagement
{
    /// <summary>
    /// Action type EvaluateSoftwareVulnerabilities. It has no parameters, and only the type code and base fields are stored.
    /// </summary>
    public class EvaluateSoftwareVulnerabilitiesParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType
        {
            get { return (int)Pelbefen.Shared.RuleActionTypeEnum.EvaluateSoftwareVulnerabilities; }
        }


        /// <summary>
        /// Covariant return type, so callers get the concrete type without a cast.
        /// </summary>
        public override EvaluateSoftwareVulnerabilitiesParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<EvaluateSoftwareVulnerabilitiesParamsVM>(value);
        }
    }
}
