/*
 * Carries the profile chosen for the mobile-device action that assigns a profile. ActionType fixes
 * the action code, and FromJson reads the JSON back into this type.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.MobileDevice
{
    public class AssignProfileParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// A nullable Guid keeps an unselected profile as null, which Required reports as "Profile
        /// is required!".
        /// </summary>
        [Display(Name = "Profiles")]
        [Required(ErrorMessage = "Profile is required!")]
        public Guid? ProfileId { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.MDAssignProfile;
            }
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AssignProfileParamsVM>(value);
        }
    }
}
