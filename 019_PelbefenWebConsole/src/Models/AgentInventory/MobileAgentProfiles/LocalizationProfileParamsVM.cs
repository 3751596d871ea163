/*
 * Edits a localization profile: sync interval, displacement threshold, schedule, forced location
 * and private mode, stored as JSON in a MobileDeviceProfileDto's Parameters. The dto constructor
 * reads that JSON through LocalizationProfileToSerialized, and GetSerializedParams writes it back
 * through the same type. Each PascalCase view property maps to its camelCase counterpart.
 */
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles
{
    /// <summary>
    /// Default SerializeObject writes property names exactly as written, so the stored keys are
    /// camelCase, e.g. {"syncIntervalInMinutes":15,...}.
    /// </summary>
    public class LocalizationProfileToSerialized
    {
        public int syncIntervalInMinutes { get; set; }
        public int syncBasedOnDisplacementInMeters { get; set; }
        public Guid? scheduleDefinitionId { get; set; }
        public bool forceLocationEnabled { get; set; }
        public bool allowPrivateMode { get; set; }
    }

    public class LocalizationProfileParamsVM : BaseProfileParamsVM
    {
        /// <summary>
        /// Both sync values are plain ints with no range check here, so 0 or negative numbers pass
        /// straight into the JSON.
        /// </summary>
        public int SyncIntervalInMinutes { get; set; }
        public int SyncBasedOnDisplacementInMeters { get; set; }
        public bool ForceLocationEnabled { get; set; }
        public bool AllowPrivateMode { get; set; }


        [Display(Name = "Schedule")]
        public Guid? ScheduleDefinitionId { get; set; }

        public LocalizationProfileParamsVM() : base()
        {
        }

        public LocalizationProfileParamsVM(MobileDeviceProfileDto dto) : this()
        {
            this.Id = dto.Id;
            this.Name = dto.Name;

            // Keys missing from the JSON leave 0, null or false, and those values are copied as
            // they are.
            var deserialized = JsonConvert.DeserializeObject<LocalizationProfileToSerialized>(dto.Parameters);

            SyncIntervalInMinutes = deserialized.syncIntervalInMinutes;
            SyncBasedOnDisplacementInMeters = deserialized.syncBasedOnDisplacementInMeters;
            ScheduleDefinitionId = deserialized.scheduleDefinitionId;
            ForceLocationEnabled = deserialized.forceLocationEnabled;
            AllowPrivateMode = deserialized.allowPrivateMode;
            this.Description = dto.Description;
        }

        public override int ProfileType
        {
            get
            {
                return (int)Pelbefen.Shared.AgentsInventory.MobileDeviceProfileType.Localization;
            }
        }

        public string GetSerializedParams()
        {
            return JsonConvert.SerializeObject(new LocalizationProfileToSerialized
            {
                syncIntervalInMinutes = this.SyncIntervalInMinutes,
                syncBasedOnDisplacementInMeters = this.SyncBasedOnDisplacementInMeters,
                scheduleDefinitionId = this.ScheduleDefinitionId,
                forceLocationEnabled = this.ForceLocationEnabled,
                allowPrivateMode = this.AllowPrivateMode
            });
        }
    }
}
