/*
 * Holds the device management settings of a mobile device policy for the editor and converts them
 * to and from the JSON shape declared as ManagementPolicyToSerialized. Most settings are booleans,
 * and two of them force a mute rather than allow something. The rest are a nullable screen
 * timeout, a nullable update policy number and an update time window. The string constructor
 * copies the stored values in and turns the window's minute counts into TimeSpans, and
 * GetSerializedParams does the reverse, so both must change together when a setting is added.
 * SetValueForAllAllowed switches only the Allowed flags.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies
{
    public class ManagementPolicyParamsVM
    {
        [Display(Name = "Allow adding users")]
        public bool AllowedUsersAdding { get; set; }

        [Display(Name = "Allow users deletion")]
        public bool AllowedUsersDeletion { get; set; }

        [Display(Name = "Allow changing the user's icon")]
        public bool AllowedUserIconChanging { get; set; }

        [Display(Name = "Allow modification of accounts on device")]
        public bool AllowedAccountsModification { get; set; }

        [Display(Name = "Allow screen brightness to be adjusted")]
        public bool AllowedScreenBrightnessAdjust { get; set; }

        [Display(Name = "Allow screen always on feature")]
        public bool AllowedScreenOnAlwaysOnFeature { get; set; }

        [Display(Name = "Allow configuration of blanking time")]
        public bool AllowedBlankingTimeConfiguration { get; set; }

        [Display(Name = "Allow taking screenshots")]
        public bool AllowedScreenshotsTaking { get; set; }

        [Display(Name = "Allow volume control")]
        public bool AllowedVolumeControl { get; set; }

        /// <summary>
        /// Unlike the Allowed flags, true here imposes a restriction, and SetValueForAllAllowed
        /// does not touch either of the two Forced flags.
        /// </summary>
        [Display(Name = "Force mute microphone")]
        public bool ForcedMicrophoneMute { get; set; }

        [Display(Name = "Force device to mute")]
        public bool ForcedDeviceMute { get; set; }

        [Display(Name = "Allow language change")]
        public bool AllowedLanguageChanged { get; set; }

        [Display(Name = "Allow device time configuration")]
        public bool AllowedDeviceTimeConfiguration { get; set; }

        [Display(Name = "Allow Safe Boot")]
        public bool AllowedSafeBoot { get; set; }

        [Display(Name = "Allow use of debugging")]
        public bool AllowedDebuggingUse { get; set; }

        [Display(Name = "Allow factory reset")]
        public bool AllowedFactoryReset { get; set; }

        [Display(Name = "Allow printing")]
        public bool AllowedPrinting { get; set; }

        [Display(Name = "Allow changing wallpaper")]
        public bool AllowedWallpaperChanging { get; set; }

        [Display(Name = "Allow use of external storages")]
        public bool AllowedExternalStoragesUse { get; set; }

        [Display(Name = "Allow use of camera")]
        public bool AllowedCameraUse { get; set; }

        [Display(Name = "Allow unified passwords")]
        public bool AllowedUnifiedPasswords { get; set; }

        /// <summary>
        /// Null means no timeout was entered; the number is copied to and from JSON without
        /// conversion.
        /// </summary>
        [Display(Name = "Time of inactivity until screensaver [seconds]")]
        public int? ScreenTimeout { get; set; }

        /// <summary>
        /// Nullable, so a policy can be saved with no choice here; the number passes into the JSON
        /// unchanged.
        /// </summary>
        [Display(Name = "Android system update")]
        public int? SystemUpdatePolicy { get; set; }

        /// <summary>
        /// Edited as a TimeSpan but stored as whole minutes; the string constructor and
        /// GetSerializedParams do the conversion.
        /// </summary>
        [Display(Name = "Time from")]
        public TimeSpan SystemUpdateWindowStart { get; set; }

        [Display(Name = "Time to")]
        public TimeSpan SystemUpdateWindowEnd { get; set; }

        /// <summary>
        /// New policies start with both Forced options off. Every other setting keeps its type
        /// default (false, null or TimeSpan.Zero) until it is set.
        /// </summary>
        public ManagementPolicyParamsVM()
        {
            ForcedDeviceMute = false;
            ForcedMicrophoneMute = false;
        }

        /// <summary>
        /// Expects the JSON that GetSerializedParams writes; the booleans and nullable ints are
        /// copied as they are.
        /// </summary>
        public ManagementPolicyParamsVM(string parameters)
        {
            var serialized = JsonConvert.DeserializeObject<ManagementPolicyToSerialized>(parameters);
            AllowedUsersAdding = serialized.AllowedUsersAdding;
            AllowedUsersDeletion = serialized.AllowedUsersDeletion;
            AllowedUserIconChanging = serialized.AllowedUserIconChanging;
            AllowedAccountsModification = serialized.AllowedAccountsModification;
            AllowedScreenBrightnessAdjust = serialized.AllowedScreenBrightnessAdjust;
            AllowedScreenOnAlwaysOnFeature = serialized.AllowedScreenOnAlwaysOnFeature;
            AllowedBlankingTimeConfiguration = serialized.AllowedBlankingTimeConfiguration;
            AllowedScreenshotsTaking = serialized.AllowedScreenshotsTaking;
            AllowedVolumeControl = serialized.AllowedVolumeControl;
            ForcedMicrophoneMute = serialized.ForcedMicrophoneMute;
            ForcedDeviceMute = serialized.ForcedDeviceMute;
            AllowedLanguageChanged = serialized.AllowedLanguageChanged;
            AllowedDeviceTimeConfiguration = serialized.AllowedDeviceTimeConfiguration;
            AllowedSafeBoot = serialized.AllowedSafeBoot;
            AllowedDebuggingUse = serialized.AllowedDebuggingUse;
            AllowedFactoryReset = serialized.AllowedFactoryReset;
            AllowedPrinting = serialized.AllowedPrinting;
            AllowedWallpaperChanging = serialized.AllowedWallpaperChanging;
            AllowedExternalStoragesUse = serialized.AllowedExternalStoragesUse;
            AllowedCameraUse = serialized.AllowedCameraUse;
            AllowedUnifiedPasswords = serialized.AllowedUnifiedPasswords;
            ScreenTimeout = serialized.ScreenTimeout;
            SystemUpdatePolicy = serialized.SystemUpdatePolicy;
            // Minutes become a TimeSpan, so 1380 becomes 23:00. A key missing from the JSON leaves
            // the int at 0, which becomes TimeSpan.Zero.
            SystemUpdateWindowStart = TimeSpan.FromMinutes(serialized.SystemUpdateWindowStart);
            SystemUpdateWindowEnd = TimeSpan.FromMinutes(serialized.SystemUpdateWindowEnd);
        }

        /// <summary>
        /// Serializes through ManagementPolicyToSerialized, so the stored JSON keeps the window in
        /// minutes rather than as TimeSpan text.
        /// </summary>
        public string GetSerializedParams()
        {
            // The int casts drop any seconds: a start of 02:30:45 gives TotalMinutes 150.75, is
            // stored as 150, and reads back as 02:30. A span longer than a day keeps its full
            // minute count, so 1.02:00 becomes 1560.
            return JsonConvert.SerializeObject(new ManagementPolicyToSerialized()
            {
                AllowedUsersAdding = AllowedUsersAdding,
                AllowedUsersDeletion = AllowedUsersDeletion,
                AllowedUserIconChanging = AllowedUserIconChanging,
                AllowedAccountsModification = AllowedAccountsModification,
                AllowedScreenBrightnessAdjust = AllowedScreenBrightnessAdjust,
                AllowedScreenOnAlwaysOnFeature = AllowedScreenOnAlwaysOnFeature,
                AllowedBlankingTimeConfiguration = AllowedBlankingTimeConfiguration,
                AllowedScreenshotsTaking = AllowedScreenshotsTaking,
                AllowedVolumeControl = AllowedVolumeControl,
                ForcedMicrophoneMute = ForcedMicrophoneMute,
                ForcedDeviceMute = ForcedDeviceMute,
                AllowedLanguageChanged = AllowedLanguageChanged,
                AllowedDeviceTimeConfiguration = AllowedDeviceTimeConfiguration,
                AllowedSafeBoot = AllowedSafeBoot,
                AllowedDebuggingUse = AllowedDebuggingUse,
                AllowedFactoryReset = AllowedFactoryReset,
                AllowedPrinting = AllowedPrinting,
                AllowedWallpaperChanging = AllowedWallpaperChanging,
                AllowedExternalStoragesUse = AllowedExternalStoragesUse,
                AllowedCameraUse = AllowedCameraUse,
                AllowedUnifiedPasswords = AllowedUnifiedPasswords,
                ScreenTimeout = ScreenTimeout,
                SystemUpdatePolicy = SystemUpdatePolicy,
                SystemUpdateWindowStart = (int)SystemUpdateWindowStart.TotalMinutes,
                SystemUpdateWindowEnd = (int)SystemUpdateWindowEnd.TotalMinutes
            });
        }

        /// <summary>
        /// Sets every Allowed boolean to value. It leaves ForcedMicrophoneMute, ForcedDeviceMute,
        /// ScreenTimeout, SystemUpdatePolicy and the update window untouched, so allowing
        /// everything never turns a mute on.
        /// </summary>
        public void SetValueForAllAllowed(bool value)
        {
            AllowedUsersAdding = value;
            AllowedUsersDeletion = value;
            AllowedUserIconChanging = value;
            AllowedAccountsModification = value;
            AllowedScreenBrightnessAdjust = value;
            AllowedScreenOnAlwaysOnFeature = value;
            AllowedBlankingTimeConfiguration = value;
            AllowedScreenshotsTaking = value;
            AllowedVolumeControl = value;
            AllowedLanguageChanged = value;
            AllowedDeviceTimeConfiguration = value;
            AllowedSafeBoot = value;
            AllowedDebuggingUse = value;
            AllowedFactoryReset = value;
            AllowedPrinting = value;
            AllowedWallpaperChanging = value;
            AllowedExternalStoragesUse = value;
            AllowedCameraUse = value;
            AllowedUnifiedPasswords = value;
        }
    }
}
