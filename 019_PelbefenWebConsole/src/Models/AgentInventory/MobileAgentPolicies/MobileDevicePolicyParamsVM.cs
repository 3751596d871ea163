/*
 * Holds a whole mobile device policy for the edit dialog: a name, a description and five settings
 * sections. It packs the sections into the single Parameters string that MobileDevicePolicyDto
 * carries. That string is a JSON list of MobileDevicePolicyToSerialized entries, one per section,
 * each tagged with a MobileDevicePolicyType value and holding that section's own JSON. The
 * localizer constructor fills defaults for a new policy, the DTO constructor unpacks a saved one,
 * and GetSerializedParams packs the current sections back. MobileDevicePolicyTypeVM supplies a
 * localized name for a policy type.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies
{
    /// <summary>
    /// Parameters holds a section's JSON as a plain string, so the outer list stores it escaped
    /// rather than as a nested object.
    /// </summary>
    public class MobileDevicePolicyToSerialized
    {
        /// <summary>
        /// Integer value of MobileDevicePolicyType; it is the only way a section is found again
        /// when reading.
        /// </summary>
        public int PolicyType { get; set; }
        public string Parameters { get; set; }
    }

    public class MobileDevicePolicyParamsVM : ModalContentVM
    {
        /// <summary>
        /// Stays null when built by the parameterless or localizer constructor; only the DTO
        /// constructor sets it.
        /// </summary>
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        [MaxLength(255, ErrorMessage = "Name shouldn't have more than 255 characters!")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        [MaxLength(1024, ErrorMessage = "Description shouldn't have more than 1024 characters!")]
        public string Description { get; set; }

        /// <summary>
        /// The section properties start null. The parameterless constructor leaves them that way
        /// for model binding to fill from the posted form, and GetSerializedParams needs all five
        /// to be set.
        /// </summary>
        public ConnectivityPolicyParamsVM ConnectivityPolicyParams { get; set; } = null;

        public ApplicationsPolicyParamsVM ApplicationsPolicyParams { get; set; } = null;

        public ManagementPolicyParamsVM ManagementPolicyParams { get; set; } = null;

        public PasswordPolicyParamsVM PasswordPolicyParams { get; set; } = null;

        public PasswordPolicyForAndroidNewerThan12ParamsVM PasswordPolicyForAndroidNewerThan12Params { get; set; } = null;

        public MobileDevicePolicyParamsVM() : base("MobileDevicePolicies/EditablePolicyView")
        {
        }

        /// <summary>
        /// Defaults for a new policy: every connectivity, application and management permission is
        /// allowed, no password is required, and the Android 12+ complexity is NONE.
        /// </summary>
        public MobileDevicePolicyParamsVM(IStringLocalizer localizer) : base("MobileDevicePolicies/EditablePolicyView")
        {
            ConnectivityPolicyParams = new ConnectivityPolicyParamsVM();
            ConnectivityPolicyParams.SetValueForAll(true);

            ApplicationsPolicyParams = new ApplicationsPolicyParamsVM();
            ApplicationsPolicyParams.SetValueForAll(true);

            ManagementPolicyParams = new ManagementPolicyParamsVM();
            ManagementPolicyParams.SetValueForAllAllowed(true);

            PasswordPolicyParams = new PasswordPolicyParamsVM();
            PasswordPolicyParams.InitPasswordQualities(localizer);
            // Picks the NoPassword entry from the list just built; the cast to int needs that
            // entry to exist, because a null Id cannot be cast.
            PasswordPolicyParams.SelectedPasswordQuality = (int)PasswordPolicyParams.PasswordQualities.Where(x => x.Id == MobileDevicePolicyPasswordQuality.NoPassword).FirstOrDefault()?.Id;

            PasswordPolicyForAndroidNewerThan12Params = new PasswordPolicyForAndroidNewerThan12ParamsVM();
            PasswordPolicyForAndroidNewerThan12Params.InitPasswordQualities(localizer);
            // Same lookup for NONE, which InitPasswordQualities always puts first in its list.
            PasswordPolicyForAndroidNewerThan12Params.SelectedPasswordComplexity = (int)PasswordPolicyForAndroidNewerThan12Params.PasswordQualities.Where(x => x.Id == MobileDevicePolicyPasswordQualityForAndroidNewerThan12.NONE).FirstOrDefault()?.Id;
        }

        /// <summary>
        /// Unpacks a saved policy; dto.Parameters must be the JSON list that GetSerializedParams
        /// writes.
        /// </summary>
        public MobileDevicePolicyParamsVM(MobileDevicePolicyDto dto, IStringLocalizer localizer) : base("MobileDevicePolicies/EditablePolicyView")
        {
            // The edit form posts the id back in its hidden field.
            Id = dto.Id;
            Name = dto.Name;
            Description = dto.Description;
            var serialized = JsonConvert.DeserializeObject<List<MobileDevicePolicyToSerialized>>(dto.Parameters);
            // Each section is found by its PolicyType, and the connectivity section is stored
            // under AppAndDeviceSettings. If there are duplicate entries, the first one wins. A
            // missing section passes null to the section constructor, which for the Android 12+
            // section gives complexity 0.
            ConnectivityPolicyParams = new ConnectivityPolicyParamsVM(serialized.Where(x => x.PolicyType == (int)MobileDevicePolicyType.AppAndDeviceSettings).FirstOrDefault()?.Parameters);
            ApplicationsPolicyParams = new ApplicationsPolicyParamsVM(serialized.Where(x => x.PolicyType == (int)MobileDevicePolicyType.ApplicationsPolicy).FirstOrDefault()?.Parameters);
            ManagementPolicyParams = new ManagementPolicyParamsVM(serialized.Where(x => x.PolicyType == (int)MobileDevicePolicyType.ManagementPolicy).FirstOrDefault()?.Parameters);
            PasswordPolicyParams = new PasswordPolicyParamsVM(serialized.Where(x => x.PolicyType == (int)MobileDevicePolicyType.Password).FirstOrDefault()?.Parameters, localizer);
            PasswordPolicyForAndroidNewerThan12Params = new PasswordPolicyForAndroidNewerThan12ParamsVM(serialized.Where(x => x.PolicyType == (int)MobileDevicePolicyType.AndroidPasswordPolicy).FirstOrDefault()?.Parameters, localizer);

            // Both password option lists are built again with the same localizer after the
            // sections have been read.
            PasswordPolicyParams.InitPasswordQualities(localizer);
            PasswordPolicyForAndroidNewerThan12Params.InitPasswordQualities(localizer);
        }

        /// <summary>
        /// Always writes all five sections in a fixed order, each with its own GetSerializedParams
        /// output; every section property must be non-null here.
        /// </summary>
        public string GetSerializedParams()
        {
            return JsonConvert.SerializeObject(new List<MobileDevicePolicyToSerialized>()
            {
                new MobileDevicePolicyToSerialized(){ PolicyType = (int)MobileDevicePolicyType.AppAndDeviceSettings, Parameters = ConnectivityPolicyParams.GetSerializedParams() },
                new MobileDevicePolicyToSerialized(){ PolicyType = (int)MobileDevicePolicyType.ApplicationsPolicy, Parameters = ApplicationsPolicyParams.GetSerializedParams() },
                new MobileDevicePolicyToSerialized(){ PolicyType = (int)MobileDevicePolicyType.ManagementPolicy, Parameters = ManagementPolicyParams.GetSerializedParams() },
                new MobileDevicePolicyToSerialized(){ PolicyType = (int)MobileDevicePolicyType.Password, Parameters = PasswordPolicyParams.GetSerializedParams() },
                new MobileDevicePolicyToSerialized(){ PolicyType = (int)MobileDevicePolicyType.AndroidPasswordPolicy, Parameters = PasswordPolicyForAndroidNewerThan12Params.GetSerializedParams() },
            });
        }
    }

    public class MobileDevicePolicyTypeVM
    {
        /// <summary>
        /// Null when the parameterless constructor is used; DisplayName then returns an empty
        /// string.
        /// </summary>
        private IStringLocalizer localizer;

        public MobileDevicePolicyTypeVM()
        {
        }

        public MobileDevicePolicyTypeVM(IStringLocalizer localizer)
        {
            this.localizer = localizer;
        }

        public MobileDevicePolicyTypeVM(MobileDevicePolicyType id, IStringLocalizer localizer)
        {
            Id = id;
            this.localizer = localizer;
        }

        public MobileDevicePolicyType Id { get; set; }

        /// <summary>
        /// Only Password has a localized name. Every other type, and any type when no localizer is
        /// set, gives an empty string.
        /// </summary>
        public string DisplayName
        {
            get
            {
                switch (Id)
                {
                    case MobileDevicePolicyType.Password: return localizer?["Password"].Value ?? "";
                    default: return "";
                }
            }
        }
    }
}
