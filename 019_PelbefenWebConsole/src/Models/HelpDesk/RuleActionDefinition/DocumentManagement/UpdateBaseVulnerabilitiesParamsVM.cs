using Newtonsoft.Json;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.DocumentManagement
{
    /// <summary>
    /// Action type UpdateBaseVulnerabilities. It carries no parameters apart from the base fields.
    /// </summary>
    public class UpdateBaseVulnerabilitiesParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType
        {
            get { return (int)Pelbefen.Shared.RuleActionTypeEnum.UpdateBaseVulnerabilities; }
        }

        /// <summary>
        /// Returns the concrete type, so the action type round-trips.
        /// </summary>
        public override UpdateBaseVulnerabilitiesParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<UpdateBaseVulnerabilitiesParamsVM>(value);
        }
    }
}
