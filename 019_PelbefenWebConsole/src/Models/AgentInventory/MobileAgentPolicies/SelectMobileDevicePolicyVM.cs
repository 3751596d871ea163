/*
 * Modal model for assigning one mobile device policy to a set of agents, shown with
 * MobileDevicePolicies/SelectMobileDevicePolicyView. AgentIds starts as an empty list, not null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies
{
    public class SelectMobileDevicePolicyVM : ModalContentVM
    {
        public List<Guid> AgentIds { get; set; } = new List<Guid>();

        [Display(Name = "Policy")]
        [Required(ErrorMessage = "Policy is required!")]
        public Guid MobileDevicePolicyId { get; set; }

        public SelectMobileDevicePolicyVM() : base("MobileDevicePolicies/SelectMobileDevicePolicyView") { }
    }
}
