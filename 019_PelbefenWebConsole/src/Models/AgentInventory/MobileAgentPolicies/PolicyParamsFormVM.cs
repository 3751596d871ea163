/*
 * Modal form model for editing a mobile device policy, rendered with the
 * MobileDevicePolicies/EditablePolicyView view. It holds one parameter object each for
 * connectivity, applications, management and password.
 */
using Microsoft.Extensions.Localization;
using System;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies
{
    public class PolicyParamsFormVM : ModalContentVM
    {
        public ConnectivityPolicyParamsVM ConnectivityPolicy { get; set; }
        public ApplicationsPolicyParamsVM ApplicationsPolicy { get; set; }
        public ManagementPolicyParamsVM ManagementPolicy { get; set; }
        public PasswordPolicyParamsVM PasswordPolicy { get; set; }

        /// <summary>
        /// This constructor leaves all four parameter objects null.
        /// </summary>
        public PolicyParamsFormVM() : base("MobileDevicePolicies/EditablePolicyView") { }

        /// <summary>
        /// Chains to the parameterless constructor for the view name, then creates empty parameter
        /// objects. Only the password part is given the localizer, which it uses to build its
        /// quality list.
        /// </summary>
        public PolicyParamsFormVM(IStringLocalizer localizer) : this()
        {
            this.ConnectivityPolicy = new ConnectivityPolicyParamsVM();
            this.ApplicationsPolicy = new ApplicationsPolicyParamsVM();
            this.ManagementPolicy = new ManagementPolicyParamsVM();
            this.PasswordPolicy = new PasswordPolicyParamsVM();
            this.PasswordPolicy.InitPasswordQualities(localizer);
        }
    }
}
