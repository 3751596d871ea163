/*
 * Parameter model for the mobile backup action. It holds the list of backup kinds to take, under
 * the action code returned by ActionType.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.MobileDevice
{
    public class MakeBackupParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Required only checks for null, so an empty list still passes. By default, Newtonsoft
        /// writes each enum value as its number.
        /// </summary>
        [Display(Name = "Backups")]
        [Required(ErrorMessage = "No backup type selected!")]
        public List<MobileDeviceBackupType> BackupTypes { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.MDMakeBackup;
            }
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<MakeBackupParamsVM>(value);
        }
    }
}
