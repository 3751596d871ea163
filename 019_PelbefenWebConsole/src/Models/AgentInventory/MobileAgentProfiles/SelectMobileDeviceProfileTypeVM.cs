/*
 * Backs a modal where the user picks which kind of mobile device profile to create. Both
 * constructors pass the same view path string to ModalContentVM and fill AvailableProfileTypes
 * with the same seven types in the same order. The localized constructor hands its localizer only
 * to Localization and APN, the two types MobileDeviceProfileTypeVM can label.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles;

public class SelectMobileDeviceProfileTypeVM : ModalContentVM {
    [Required(ErrorMessage = "No profile type selected!")]
    public MobileDeviceProfileType? SelectedProfileType { get; set; }
    public List<MobileDeviceProfileTypeVM> AvailableProfileTypes { get; set; }
    public SelectMobileDeviceProfileTypeVM() : base("MobileDeviceProfiles/SelectProfileTypeView") {
        AvailableProfileTypes = new List<MobileDeviceProfileTypeVM>();
        // Every entry gets a null localizer here, so every DisplayName comes out empty.
        AvailableProfileTypes.Add(new MobileDeviceProfileTypeVM(MobileDeviceProfileType.Localization, null));
        AvailableProfileTypes.Add(new MobileDeviceProfileTypeVM(MobileDeviceProfileType.Wi_Fi, null));
        AvailableProfileTypes.Add(new MobileDeviceProfileTypeVM(MobileDeviceProfileType.Mail, null));
        AvailableProfileTypes.Add(new MobileDeviceProfileTypeVM(MobileDeviceProfileType.Custom, null));
        AvailableProfileTypes.Add(new MobileDeviceProfileTypeVM(MobileDeviceProfileType.Work_Files, null));
        AvailableProfileTypes.Add(new MobileDeviceProfileTypeVM(MobileDeviceProfileType.Work_Apps, null));
        AvailableProfileTypes.Add(new MobileDeviceProfileTypeVM(MobileDeviceProfileType.APN, null));
    }
    public SelectMobileDeviceProfileTypeVM(IStringLocalizer<SharedResource> localizer) : base("MobileDeviceProfiles/SelectProfileTypeView") {
        AvailableProfileTypes = new List<MobileDeviceProfileTypeVM>();
        AvailableProfileTypes.Add(new MobileDeviceProfileTypeVM(MobileDeviceProfileType.Localization, localizer));
        // Passing null costs nothing here, because MobileDeviceProfileTypeVM returns an empty name
        // for this type whatever localizer it holds.
        AvailableProfileTypes.Add(new MobileDeviceProfileTypeVM(MobileDeviceProfileType.Wi_Fi, null));
        AvailableProfileTypes.Add(new MobileDeviceProfileTypeVM(MobileDeviceProfileType.Mail, null));
        AvailableProfileTypes.Add(new MobileDeviceProfileTypeVM(MobileDeviceProfileType.Custom, null));
        AvailableProfileTypes.Add(new MobileDeviceProfileTypeVM(MobileDeviceProfileType.Work_Files, null));
        AvailableProfileTypes.Add(new MobileDeviceProfileTypeVM(MobileDeviceProfileType.Work_Apps, null));
        AvailableProfileTypes.Add(new MobileDeviceProfileTypeVM(MobileDeviceProfileType.APN, localizer));
    }
}
