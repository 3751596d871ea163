/*
 * One row of the policies grid, copied from a MobileDevicePolicyDto; it takes only the id, name,
 * description and policy type, not the settings themselves.
 */
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies
{
    public class MobileDevicePolicyVM : Shared.IPelbefenCloneable
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        [MaxLength(255, ErrorMessage = "Description shouldn't have more than 1024 characters!")]
        public string Description { get; set; }

        public int PolicyType { get; set; }

        /// <summary>
        /// This is the only constructor, so a row can be built only from a DTO, and the four fields
        /// are copied across as they are.
        /// </summary>
        public MobileDevicePolicyVM(MobileDevicePolicyDto policy)
        {
            Id = policy.Id;
            Name = policy.Name;
            Description = policy.Description;
            PolicyType = policy.PolicyType;
        }
    }
}
