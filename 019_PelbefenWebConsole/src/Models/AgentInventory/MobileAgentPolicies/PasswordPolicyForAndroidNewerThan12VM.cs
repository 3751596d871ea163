/*
 * Pairs a password complexity level for newer Android versions with a localized label. DisplayName
 * picks a resource key for each of the four levels and asks the stored localizer for it. It
 * returns an empty string when no localizer was given or when the level has no case.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.AgentsInventory;
using System;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies
{
    public class PasswordPolicyForAndroidNewerThan12VM
    {
        public MobileDevicePolicyPasswordQualityForAndroidNewerThan12 Id { get; set; }
        /// <summary>
        /// This field is private and has no setter, so only a constructor can set the localizer.
        /// </summary>
        IStringLocalizer localizer;

        public string DisplayName
        {
            get
            {
                // For example, Id HIGH with a localizer gives that localizer's value for
                // PASSWORD_COMPLEXITY_HIGH, while the same Id without a localizer gives an empty
                // string.
                switch (this.Id)
                {
                    case MobileDevicePolicyPasswordQualityForAndroidNewerThan12.NONE: return this.localizer != null ? this.localizer["PASSWORD_COMPLEXITY_NONE"].Value : "";
                    case MobileDevicePolicyPasswordQualityForAndroidNewerThan12.LOW: return this.localizer != null ? this.localizer["PASSWORD_COMPLEXITY_LOW"].Value : "";
                    case MobileDevicePolicyPasswordQualityForAndroidNewerThan12.MEDIUM: return this.localizer != null ? this.localizer["PASSWORD_COMPLEXITY_MEDIUM"].Value : "";
                    case MobileDevicePolicyPasswordQualityForAndroidNewerThan12.HIGH: return this.localizer != null ? this.localizer["PASSWORD_COMPLEXITY_HIGH"].Value : "";
                    default: return "";
                }
            }
        }

        /// <summary>
        /// This constructor leaves localizer null, so DisplayName is always empty for such an
        /// instance.
        /// </summary>
        public PasswordPolicyForAndroidNewerThan12VM() : base()
        {
        }

        public PasswordPolicyForAndroidNewerThan12VM(IStringLocalizer localizer) : base()
        {
            this.localizer = localizer;
        }

        public PasswordPolicyForAndroidNewerThan12VM(MobileDevicePolicyPasswordQualityForAndroidNewerThan12 id, IStringLocalizer localizer) : base()
        {
            this.Id = id;
            this.localizer = localizer;
        }
    }

}
