/*
 * Modal model for applying one mobile device profile to a list of agents: AgentIds carries the
 * targets, and MobileDeviceProfileId carries the chosen profile, which is marked as required.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles;

public class SelectMobileDeviceProfileVM : ModalContentVM {
    public List<Guid> AgentIds { get; set; }
    [Display(Name = "Profile")]
    [Required(ErrorMessage = "Profile is required!")]
    public Guid MobileDeviceProfileId { get; set; }
    public SelectMobileDeviceProfileVM() : base("MobileDeviceProfiles/SelectMobileDeviceProfileView") {
    }

}
