/*
 * Edits a kiosk mode profile and converts it to and from the JSON in a MobileDeviceProfileDto's
 * Parameters through KioskProfileToSerialized. A new profile gets its defaults and an empty image
 * upload from the (controller, tenantId) constructor. A stored profile is loaded field by field by
 * the dto constructor, which also rebuilds the wallpaper upload from the stored image id. Two
 * values change form on the way: the wallpaper id travels through ImageUpload, and allowed apps
 * are mapped between MobileDeviceAppVM and Application using only Id and PackageName.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles
{
    /// <summary>
    /// Stored shape; its property names are the JSON keys.
    /// </summary>
    public class KioskProfileToSerialized
    {
        public int Mode { get; set; }
        public Guid? WallpaperResId { get; set; }
        public int LockedOrientation { get; set; }
        public bool IgnoreCalls { get; set; }
        public bool HideStatusBar { get; set; }
        public bool DismissKeyguard { get; set; }
        public bool AllowGlobalActions { get; set; }
        public bool AllowNotifications { get; set; }
        public bool EnableHomeButton { get; set; }
        public string AppNameFontColor { get; set; }
        public string OrganizationBarText { get; set; }
        public string OrganizationBarColor { get; set; }
        public string OrganizationBarTextColor { get; set; }
        public string ExitPassword { get; set; }
        public bool KeepAwake { get; set; }
        /// <summary>
        /// Stored as Application objects in JSON, while the form works with MobileDeviceAppVM.
        /// </summary>
        public List<Application> AllowedApplications { get; set; }
    }

    public class KioskProfileParamsVM : BaseProfileParamsVM
    {
        public int Mode { get; set; }

        [Display(Name = "Wallpaper")]
        public Guid? WallpaperResId { get; set; }
        /// <summary>
        /// Upload widget whose ImageId, not WallpaperResId, is what GetSerializedParams stores as
        /// the wallpaper.
        /// </summary>
        public ImageUploadVM ImageUpload { get; set; }
        public int LockedOrientation { get; set; }
        public bool IgnoreCalls { get; set; }
        public bool HideStatusBar { get; set; }
        public bool DismissKeyguard { get; set; }
        public bool AllowGlobalActions { get; set; }
        public bool AllowNotifications { get; set; }
        public bool EnableHomeButton { get; set; }

        [Display(Name = "App name font color")]
        public string AppNameFontColor { get; set; }

        [Display(Name = "Info bar text")]
        public string OrganizationBarText { get; set; }

        [Display(Name = "Info bar color")]
        public string OrganizationBarColor { get; set; }

        [Display(Name = "Info bar text color")]
        public string OrganizationBarTextColor { get; set; }

        [Display(Name = "Exit password")]
        public string ExitPassword { get; set; }

        public bool KeepAwake { get; set; }

        public List<MobileDeviceAppVM> AllowedApplications { get; set; }

        /// <summary>
        /// Leaves ImageUpload null and every flag false. The dto constructor chains here, so a
        /// stored profile takes its values only from its JSON and not from the defaults set below.
        /// </summary>
        public KioskProfileParamsVM() : base()
        {
            AllowedApplications = new List<MobileDeviceAppVM>();
        }

        /// <summary>
        /// Defaults for a new profile. It chains to base() rather than this(), so it sets
        /// AllowedApplications itself. Orientation is locked to natural and most display flags are
        /// on. IgnoreCalls and Mode stay at false and 0, and the info bar text and exit password
        /// stay null.
        /// </summary>
        public KioskProfileParamsVM(string controller, Guid tenantId) : base()
        {
            LockedOrientation = (int)OrientationModes.LockNatural;
            HideStatusBar = true;
            DismissKeyguard = true;
            AllowGlobalActions = true;
            AllowNotifications = true;
            EnableHomeButton = true;
            AppNameFontColor = "#F50057";
            OrganizationBarColor = "#F50057";
            OrganizationBarTextColor = "#E8E6E6";
            ImageUpload = new ImageUploadVM(controller, tenantId, ImageContainerSize.Small);
            AllowedApplications = new List<MobileDeviceAppVM>();
            KeepAwake = false;
        }

        public KioskProfileParamsVM(MobileDeviceProfileDto dto, string controller, Guid tenantId) : this()
        {
            this.Id = dto.Id;
            this.Name = dto.Name;
            // Boolean keys missing from the JSON load as false, not as the defaults of the
            // (controller, tenantId) constructor.
            var deserialized = JsonConvert.DeserializeObject<KioskProfileToSerialized>(dto.Parameters);
            this.Mode = deserialized.Mode;
            this.WallpaperResId = deserialized.WallpaperResId;
            // Rebuilds the upload around the stored image id, so a later save reads the same id
            // back from ImageUpload.ImageId.
            this.ImageUpload = new ImageUploadVM(deserialized.WallpaperResId, controller, tenantId, ImageContainerSize.Small, "");
            this.LockedOrientation = deserialized.LockedOrientation;
            this.IgnoreCalls = deserialized.IgnoreCalls;
            this.HideStatusBar = deserialized.HideStatusBar;
            this.DismissKeyguard = deserialized.DismissKeyguard;
            this.AllowGlobalActions = deserialized.AllowGlobalActions;
            this.AllowNotifications = deserialized.AllowNotifications;
            this.EnableHomeButton = deserialized.EnableHomeButton;
            this.AppNameFontColor = deserialized.AppNameFontColor;
            this.OrganizationBarText = deserialized.OrganizationBarText;
            this.OrganizationBarColor = deserialized.OrganizationBarColor;
            this.OrganizationBarTextColor = deserialized.OrganizationBarTextColor;
            this.ExitPassword = deserialized.ExitPassword;
            this.KeepAwake = deserialized.KeepAwake;
            // A null or missing app list becomes an empty list, and each app keeps only its Id and
            // PackageName.
            this.AllowedApplications = (deserialized.AllowedApplications ?? new List<Application>()).Select(x => new MobileDeviceAppVM { Id = x.Id, PackageName = x.PackageName }).ToList();
            this.Description = dto.Description;  
        }

        public override int ProfileType
        {
            get
            {
                return (int)Pelbefen.Shared.AgentsInventory.MobileDeviceProfileType.KioskMode;
            }
        }

        /// <summary>
        /// ImageUpload must be non-null here, since the wallpaper id is read from
        /// ImageUpload.ImageId and WallpaperResId is not used. AllowedApplications must be non-null
        /// too; every constructor sets it.
        /// </summary>
        public string GetSerializedParams()
        {
            return JsonConvert.SerializeObject(new KioskProfileToSerialized
            {
                Mode = this.Mode,
                WallpaperResId = this.ImageUpload.ImageId,
                LockedOrientation = this.LockedOrientation,
                IgnoreCalls = this.IgnoreCalls,
                HideStatusBar = this.HideStatusBar,
                DismissKeyguard = this.DismissKeyguard,
                AllowGlobalActions = this.AllowGlobalActions,
                AllowNotifications = this.AllowNotifications,
                EnableHomeButton = this.EnableHomeButton,
                AppNameFontColor = this.AppNameFontColor,
                OrganizationBarText = this.OrganizationBarText,
                OrganizationBarColor = this.OrganizationBarColor,
                OrganizationBarTextColor = this.OrganizationBarTextColor,
                ExitPassword = this.ExitPassword,
                KeepAwake = this.KeepAwake,
                AllowedApplications = this.AllowedApplications.Select(x => new Application { Id = x.Id, PackageName = x.PackageName }).ToList(),
            });
        }        
    }
}
