/*
 * Holds the password complexity chosen for the Android newer-than-12 section and converts it to
 * and from JSON of the form {"passwordComplexity":n}. The choice is an int that the form picks
 * from PasswordQualities, a fixed list of four options built by InitPasswordQualities.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.AgentsInventory;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies
{
    public class PasswordPolicyForAndroidNewerThan12ToSerialized
    {
        /// <summary>
        /// The lower-case property name is the stored JSON key, because Newtonsoft writes property
        /// names unchanged by default.
        /// </summary>
        public int? passwordComplexity { get; set; }
    }

    public class PasswordPolicyForAndroidNewerThan12ParamsVM
    {
        [Display(Name = "Password quality")]
        [Required(ErrorMessage = "Password quality is required!")]
        public int? SelectedPasswordComplexity { get; set; }

        public List<PasswordPolicyForAndroidNewerThan12VM> PasswordQualities { get; set; }

        public PasswordPolicyForAndroidNewerThan12ParamsVM()
        {
        }

        public PasswordPolicyForAndroidNewerThan12ParamsVM(IStringLocalizer localizer)
        {
            InitPasswordQualities(localizer);
        }

        public PasswordPolicyForAndroidNewerThan12ParamsVM(string parameters, IStringLocalizer localizer)
        {
            // With no saved section, the complexity becomes 0 and the option list is still built,
            // so the form can render.
            if (parameters == null)
            {
                SelectedPasswordComplexity = 0;
                InitPasswordQualities(localizer);
            }
            else
            {
                var serialized = JsonConvert.DeserializeObject<PasswordPolicyForAndroidNewerThan12ToSerialized>(parameters);
                // Null if the stored JSON has no passwordComplexity value or holds null for it.
                SelectedPasswordComplexity = serialized.passwordComplexity;
                InitPasswordQualities(localizer);
            }
        }

        /// <summary>
        /// The cast needs SelectedPasswordComplexity to have a value; the Required attribute makes
        /// a posted form without one fail validation.
        /// </summary>
        public string GetSerializedParams()
        {
            return JsonConvert.SerializeObject(new PasswordPolicyForAndroidNewerThan12ToSerialized()
            {
                passwordComplexity = (int)SelectedPasswordComplexity
            });
        }

        /// <summary>
        /// Replaces any existing list with four options, NONE, LOW, MEDIUM and HIGH, in that order,
        /// each labelled through the localizer.
        /// </summary>
        public void InitPasswordQualities(IStringLocalizer localizer)
        {
            PasswordQualities = new List<PasswordPolicyForAndroidNewerThan12VM>()
            {
                new PasswordPolicyForAndroidNewerThan12VM(MobileDevicePolicyPasswordQualityForAndroidNewerThan12.NONE, localizer),
                new PasswordPolicyForAndroidNewerThan12VM(MobileDevicePolicyPasswordQualityForAndroidNewerThan12.LOW, localizer),
                new PasswordPolicyForAndroidNewerThan12VM(MobileDevicePolicyPasswordQualityForAndroidNewerThan12.MEDIUM, localizer),
                new PasswordPolicyForAndroidNewerThan12VM(MobileDevicePolicyPasswordQualityForAndroidNewerThan12.HIGH, localizer),
            };
        }
    }
}
