/*
 * Pairs one MobileDevicePolicyPasswordQuality level with a localized label for the quality picker.
 * DisplayName maps each of the six levels to a resource key and reads it from the stored
 * localizer. Without a localizer, or for a level with no case, it returns an empty string.
 * PasswordPolicyParamsVM.InitPasswordQualities creates one instance per level.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.AgentsInventory;
using System;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies
{
    public class PasswordQualityPolicyVM
    {
        public MobileDevicePolicyPasswordQuality Id { get; set; }

        /// <summary>
        /// The field is private with no setter, so it is fixed by the constructor used.
        /// </summary>
        IStringLocalizer localizer;

        public string DisplayName
        {
            get {
                switch (this.Id)
                {
                    case MobileDevicePolicyPasswordQuality.NONE: return this.localizer != null ? this.localizer["PasswordQuality_None"].Value : "";
                    case MobileDevicePolicyPasswordQuality.COMPLEX: return this.localizer != null ? this.localizer["PasswordQuality_Complex"].Value : "";
                    case MobileDevicePolicyPasswordQuality.NUMERIC: return this.localizer != null ? this.localizer["PasswordQuality_Numeric"].Value : "";
                    case MobileDevicePolicyPasswordQuality.ALPHANUMERIC: return this.localizer != null ? this.localizer["PasswordQuality_Alphanumeric"].Value : "";
                    case MobileDevicePolicyPasswordQuality.SOMETHING: return this.localizer != null ? this.localizer["PasswordQuality_Something"].Value : "";
                    case MobileDevicePolicyPasswordQuality.ALPHABETIC: return this.localizer != null ? this.localizer["PasswordQuality_Alphabetic"].Value : "";
                    default: return "";
                }
            }
        }

        /// <summary>
        /// Both parameterless and localizer-only construction leave Id at its default value. This
        /// one also leaves localizer null, so DisplayName is always empty.
        /// </summary>
        public PasswordQualityPolicyVM() : base()
        {
        }

        public PasswordQualityPolicyVM(IStringLocalizer localizer) : base()
        {
            this.localizer = localizer;
        }

        public PasswordQualityPolicyVM(MobileDevicePolicyPasswordQuality id, IStringLocalizer localizer) : base()
        {
            this.Id = id;
            this.localizer = localizer;
        }
    }
}
