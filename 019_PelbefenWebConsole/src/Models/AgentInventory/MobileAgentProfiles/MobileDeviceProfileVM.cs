/*
 * Flat view model for listing or editing a mobile device profile, copied field by field from
 * MobileDeviceProfileDto. Parameters is not copied, and ProfileType stays the raw int rather than
 * the MobileDeviceProfileType enum.
 */
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles;

public class MobileDeviceProfileVM {
    public Guid? Id { get; set; }
    [Display(Name = "Name")]
    public string Name { get; set; }
    [Display(Name = "Description")]
    public string Description { get; set; }
    public int ProfileType { get; set; }
    public MobileDeviceProfileVM() {
    }
    public MobileDeviceProfileVM(MobileDeviceProfileDto profile) {
        Id = profile.Id;
        Name = profile.Name;
        Description = profile.Description;
        ProfileType = profile.ProfileType;
    }
}
