/*
 * Models the restore-backup action: a backup type code and a backup file, both required. It also
 * offers a list of backup kinds for the form to choose from. That list is marked JsonIgnore and
 * rebuilt from a localizer, so a copy made by FromJson has it null until
 * UpdateAvailableBackupTypes is called.
 */
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgentTasks;
using Newtonsoft.Json;
using Microsoft.Extensions.Localization;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.MobileDevice
{
    public class RestoreBackupParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Stored as a nullable int, not the enum, so an unchosen type binds as null and fails
        /// Required.
        /// </summary>
        [Display(Name = "Backup type")]
        [Required(ErrorMessage = "Backup type is required!")]
        public int? BackupType { get; set; }
        [Display(Name = "File")]
        [Required(ErrorMessage = "File is required!")]
        public Guid? FileId { get; set; }
        /// <summary>
        /// Not validated. It is kept in the JSON with FileId so the chosen file's name stays with
        /// the definition.
        /// </summary>
        public string FileName { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.MDRestoreBackup;
            }
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<RestoreBackupParamsVM>(value);
        }

        /// <summary>
        /// Fills AvailableBackupTypes immediately, for building the form.
        /// </summary>
        public RestoreBackupParamsVM(IStringLocalizer<SharedResource> localizer)
        {
            UpdateAvailableBackupTypes(localizer);
        }
        /// <summary>
        /// Json.NET prefers this public parameterless constructor, so deserialized instances skip
        /// the localizer step and leave AvailableBackupTypes null.
        /// </summary>
        public RestoreBackupParamsVM()
        {
            
        }

        /// <summary>
        /// Excluded from serialization, so it never reaches the stored JSON and has to be rebuilt
        /// after loading.
        /// </summary>
        [JsonIgnore]
        public List<MobileDeviceBackupTypeVM> AvailableBackupTypes { get; set; }

        /// <summary>
        /// Replaces any previous list with three entries, in this order: Contacts, SMS, CallLog.
        /// Each entry is built with the same localizer.
        /// </summary>
        public void UpdateAvailableBackupTypes(IStringLocalizer<SharedResource> localizer)
        {
            AvailableBackupTypes = new List<MobileDeviceBackupTypeVM>();
            AvailableBackupTypes.Add(new MobileDeviceBackupTypeVM(Shared.MobileDeviceBackupType.Contacts, localizer));
            AvailableBackupTypes.Add(new MobileDeviceBackupTypeVM(Shared.MobileDeviceBackupType.SMS, localizer));
            AvailableBackupTypes.Add(new MobileDeviceBackupTypeVM(Shared.MobileDeviceBackupType.CallLog, localizer));
        }
    }
}
