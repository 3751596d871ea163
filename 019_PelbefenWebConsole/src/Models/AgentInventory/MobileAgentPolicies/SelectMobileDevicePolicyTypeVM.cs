/*
 * Modal model for picking a mobile device policy type, shown with
 * MobileDevicePolicies/SelectPolicyTypeView. Both constructors seed the choice list with the
 * single entry UNKNOWN. The one taking a localizer passes it on to that entry, while the other
 * passes null.
 */
using Microsoft.Extensions.Localization;
using Microsoft.VisualBasic;
using Pelbefen.Shared.AgentsInventory;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies
{
    public class SelectMobileDevicePolicyTypeVM : ModalContentVM
    {
        [Display(Name = "Policies type")]
        [Required(ErrorMessage = "No policy type selected!")]
        public MobileDevicePolicyType? SelectedPolicyType { get; set; }

        public List<MobileDevicePolicyTypeVM> AvailablePolicyTypes { get; set; }

        public SelectMobileDevicePolicyTypeVM() : base("MobileDevicePolicies/SelectPolicyTypeView")
        {
            this.AvailablePolicyTypes = new List<MobileDevicePolicyTypeVM>();
            this.AvailablePolicyTypes.Add(new MobileDevicePolicyTypeVM(MobileDevicePolicyType.UNKNOWN, null));
        }
        public SelectMobileDevicePolicyTypeVM(IStringLocalizer<SharedResource> localizer) : base("MobileDevicePolicies/SelectPolicyTypeView")
        {
            this.AvailablePolicyTypes = new List<MobileDevicePolicyTypeVM>();
            this.AvailablePolicyTypes.Add(new MobileDevicePolicyTypeVM(MobileDevicePolicyType.UNKNOWN, localizer));

        }
    }
}
