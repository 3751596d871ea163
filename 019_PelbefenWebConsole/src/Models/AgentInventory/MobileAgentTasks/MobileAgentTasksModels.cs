/*
 * Parameter models for the modal dialogs that send actions to selected Android agents, plus a
 * localized backup-type option used by the backup and restore dialogs and by the backup grid. Each
 * dialog class passes its view path to ModalContentVM and carries the target agent ids together
 * with inputs checked by data annotations. The backup and restore models build their option list
 * through UpdateAvailableBackupTypes, since the parameterless constructor leaves it unset and
 * JsonIgnore keeps it out of serialized data.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Person;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentTasks
{
    /// <summary>
    /// The agent list starts empty rather than null; the password must be present and at least six
    /// characters long to pass validation.
    /// </summary>
    public class AndroidResetPasswordActionParamsVM : ModalContentVM
    {
        public List<Guid> AgentIds { get; set; }

        [Display(Name = "Password")]
        [DataType(DataType.Password)]
        [Required(ErrorMessage = "Password is required!")]
        [MinLength(6, ErrorMessage = "Password should contain at least 6 characters!")]
        public string? Password { get; set; }

        public AndroidResetPasswordActionParamsVM() : base("MobileAgents/AndroidResetPasswordActionParamsView")
        {
            AgentIds = new List<Guid>();
        }
    }

    public class AndroidDeviceBlockActionParamsVM : ModalContentVM
    {
        /// <summary>
        /// JsonIgnore leaves the agent ids out of System.Text.Json serialization and
        /// deserialization of this model, so they have to be supplied by other means.
        /// </summary>
        [JsonIgnore]
        public List<Guid> AgentIds { get; set; }

        /// <summary>
        /// The main-screen message is required and capped at 255 characters; the lock-screen
        /// message is optional with the same cap.
        /// </summary>
        [Display(Name = "Main screen message")]
        [Required(ErrorMessage = "Main screen message is required!")]
        [MaxLength(255, ErrorMessage = "Message shouldn't have more than 255 characters!")]
        public string? MainScreenMessage { get; set; }

        [Display(Name = "Lock screen message")]
        [MaxLength(255, ErrorMessage = "Message shouldn't have more than 255 characters!")]
        public string? LockScreenMessage { get; set; }

        [Display(Name = "Force a system lock")]
        public bool ShouldLock { get; set; }

        [Display(Name = "Contact number")]
        [MaxLength(255, ErrorMessage = "Contact number shouldn't have more than 15 characters!")]
        public string? ContactNumber { get; set; }

        public AndroidDeviceBlockActionParamsVM() : base("MobileAgents/AndroidBlockDeviceActionParamsView")
        {
            AgentIds = new List<Guid>();
        }
    }

    public class AndroidInstallAppActionParamsVM : ModalContentVM
    {
        public List<Guid> AgentIds { get; set; }

        /// <summary>
        /// AppFileId is required, while AppFileName carries no validation and is not checked
        /// against the id.
        /// </summary>
        [Display(Name = "File")]
        [Required(ErrorMessage = "No file selected!")]
        public Guid? AppFileId { get; set; }

        public string? AppFileName { get; set; }

        public AndroidInstallAppActionParamsVM() : base("MobileAgents/AndroidInstallAppActionParamsView")
        {
            AgentIds = new List<Guid>();
        }
    }

    public class AndroidAssignPolicyActionParamsVM : ModalContentVM
    {
        public List<Guid> AgentIds { get; set; }

        [Display(Name = "Policy")]
        [Required(ErrorMessage = "Policy is required!")]
        public Guid? MobileDevicePolicyId { get; set; }

        public AndroidAssignPolicyActionParamsVM() : base("MobileAgents/AndroidAssignPolicyActionParamsView")
        {
            AgentIds = new List<Guid>();
        }
    }

    public class AndroidRemovePolicyActionParamsVM : ModalContentVM
    {
        public List<Guid> AgentIds { get; set; }

        /// <summary>
        /// Required fails only when the list is null, so an empty list passes; unlike AgentIds, the
        /// constructor does not initialize this list.
        /// </summary>
        [Display(Name = "Policy")]
        [Required(ErrorMessage = "Policy is required!")]
        public List<Guid> MobileDevicePolicyIds { get; set; }

        public AndroidRemovePolicyActionParamsVM() : base("MobileAgents/AndroidRemovePolicyActionParamsView")
        {
            AgentIds = new List<Guid>();
        }
    }

    public class AndroidAssignProfileActionParamsVM : ModalContentVM
    {
        public List<Guid> AgentIds { get; set; }

        [Display(Name = "Profile")]
        [Required(ErrorMessage = "Profile is required!")]
        public Guid? MobileDeviceProfileId { get; set; }

        public AndroidAssignProfileActionParamsVM() : base("MobileAgents/AndroidAssignProfileActionParamsView")
        {
            AgentIds = new List<Guid>();
        }
    }

    /// <summary>
    /// Pairs a backup type with a localizer; DisplayName is looked up again on each read.
    /// </summary>
    public class MobileDeviceBackupTypeVM
    {
        public MobileDeviceBackupType Id { get; set; }
        private IStringLocalizer? localizer;
        public string? DisplayName
        {
            get
            {
                // An unknown type or a missing localizer gives an empty string, never null.
                switch (Id)
                {
                    case MobileDeviceBackupType.Contacts: return localizer?["Contacts"].Value ?? "";
                    case MobileDeviceBackupType.SMS: return localizer?["SMS"].Value ?? "";
                    case MobileDeviceBackupType.CallLog: return localizer?["Call log"].Value ?? "";
                    default: return "";
                }
            }
        }

        /// <summary>
        /// With no localizer every label is empty, and Id keeps the enum's default value.
        /// </summary>
        public MobileDeviceBackupTypeVM()
        {
        }

        public MobileDeviceBackupTypeVM(IStringLocalizer localizer)
        {
            this.localizer = localizer;
        }

        public MobileDeviceBackupTypeVM(MobileDeviceBackupType id, IStringLocalizer localizer)
        {
            Id = id;
            this.localizer = localizer;
        }

    }

    /// <summary>
    /// The parameterless constructor leaves AgentIds, BackupTypes and AvailableBackupTypes null.
    /// </summary>
    public class AndroidBackupActionParamsVM : ModalContentVM
    {
        [JsonIgnore]
        public List<Guid> AgentIds { get; set; }

        /// <summary>
        /// Required rejects only a null list, so an empty selection passes this check.
        /// </summary>
        [Display(Name = "Backups")]
        [Required(ErrorMessage = "No backup type selected!")]
        public List<MobileDeviceBackupType>? BackupTypes { get; set; }

        [JsonIgnore]
        public List<MobileDeviceBackupTypeVM> AvailableBackupTypes { get; set; }

        public AndroidBackupActionParamsVM() : base("MobileAgents/AndroidBackupActionParamsView")
        {
        }

        public AndroidBackupActionParamsVM(IStringLocalizer<SharedResource> localizer) : base("MobileAgents/AndroidBackupActionParamsView")
        {
            UpdateAvailableBackupTypes(localizer);
        }

        /// <summary>
        /// Replaces the list rather than appending to it, so repeated calls never duplicate
        /// options; the order SMS, Contacts, CallLog matches the backup grid's lookup.
        /// </summary>
        public void UpdateAvailableBackupTypes(IStringLocalizer<SharedResource> localizer)
        {
            AvailableBackupTypes = new List<MobileDeviceBackupTypeVM>();
            AvailableBackupTypes.Add(new MobileDeviceBackupTypeVM(MobileDeviceBackupType.SMS, localizer));
            AvailableBackupTypes.Add(new MobileDeviceBackupTypeVM(MobileDeviceBackupType.Contacts, localizer));
            AvailableBackupTypes.Add(new MobileDeviceBackupTypeVM(MobileDeviceBackupType.CallLog, localizer));
        }
    }

    /// <summary>
    /// Restore takes exactly one backup type, held as an int rather than the backup dialog's list
    /// of enum values, plus the file to restore from.
    /// </summary>
    public class AndroidRestoreBackupActionParamsVM : ModalContentVM
    {
        [JsonIgnore]
        public List<Guid>? AgentIds { get; set; }

        [Display(Name = "Backup type")]
        [Required(ErrorMessage = "Backup type is required!")]
        public int? BackupType { get; set; }

        [Display(Name = "File")]
        [Required(ErrorMessage = "File is required!")]
        public Guid? FileId { get; set; }

        /// <summary>
        /// BackupDate and FileName carry no validation attributes.
        /// </summary>
        public DateTime? BackupDate { get; set; }
        public string? FileName { get; set; }

        [JsonIgnore]
        public List<MobileDeviceBackupTypeVM> AvailableBackupTypes { get; set; }

        public AndroidRestoreBackupActionParamsVM() : base("MobileAgents/AndroidRestoreBackupActionParamsView")
        {
        }

        public AndroidRestoreBackupActionParamsVM(IStringLocalizer<SharedResource> localizer) : base("MobileAgents/AndroidRestoreBackupActionParamsView")
        {
            UpdateAvailableBackupTypes(localizer);
        }

        /// <summary>
        /// Built the same way as in AndroidBackupActionParamsVM, so a new backup type has to be
        /// added to both lists.
        /// </summary>
        public void UpdateAvailableBackupTypes(IStringLocalizer<SharedResource> localizer)
        {
            AvailableBackupTypes = new List<MobileDeviceBackupTypeVM>();
            AvailableBackupTypes.Add(new MobileDeviceBackupTypeVM(MobileDeviceBackupType.SMS, localizer));
            AvailableBackupTypes.Add(new MobileDeviceBackupTypeVM(MobileDeviceBackupType.Contacts, localizer));
            AvailableBackupTypes.Add(new MobileDeviceBackupTypeVM(MobileDeviceBackupType.CallLog, localizer));
        }
    }
}
