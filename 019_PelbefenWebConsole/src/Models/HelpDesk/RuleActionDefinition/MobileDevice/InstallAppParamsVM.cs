/*
 * Describes the mobile-device action that installs an app: a required file id plus that file's
 * name. It is validated on the form and round-tripped through JSON.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.MobileDevice
{
    public class InstallAppParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Nullable so that "no file selected" binds as null, which Required reports with its
        /// message.
        /// </summary>
        [Display(Name = "File")]
        [Required(ErrorMessage = "No file selected!")]
        public Guid? AppFileId { get; set; }
        /// <summary>
        /// Not validated. It travels in the JSON next to AppFileId, so the name is stored with the
        /// id.
        /// </summary>
        public string AppFileName { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.MDInstallAppAction;
            }
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<InstallAppParamsVM>(value);
        }
    }
}
