/*
 * Holds the one parameter of the mobile-device rule action that assigns a policy. The form
 * validates it, and FromJson rebuilds it from stored JSON.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.MobileDevice
{
    public class AssignPolicyParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Guid? lets an empty selection bind as null, and Required then rejects it with the
        /// message shown.
        /// </summary>
        [Display(Name = "Policies")]
        [Required(ErrorMessage = "Policy is required!")]
        public Guid? PolicyId { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.MDAssignPolicy;
            }
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            // Deserializes into this concrete type, so callers holding the base type get the right
            // subclass back.
            return JsonConvert.DeserializeObject<AssignPolicyParamsVM>(value);
        }
    }
}
