/*
 * Pairs a mobile device profile type with a label for a picker. DisplayName is computed on each
 * read: only Localization and APN look up a localized string, under the keys "Localization" and
 * "APN". Every other type, and any instance built without a localizer, yields an empty string.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.AgentsInventory;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles;

public class MobileDeviceProfileTypeVM {
    private IStringLocalizer localizer;

    public MobileDeviceProfileType Id { get; set; }
    public string DisplayName {
        get {
            {
                switch (Id) {
                    case MobileDeviceProfileType.Localization:
                        return this.localizer == null ? "" : this.localizer["Localization"].Value;
                    case MobileDeviceProfileType.APN:
                        return this.localizer == null ? "" : this.localizer["APN"].Value;
                    default:
                        return "";
                }
            }
        }
    }
    public MobileDeviceProfileTypeVM() {

    }
    public MobileDeviceProfileTypeVM(IStringLocalizer localizer) {
        this.localizer = localizer;
    }
    public MobileDeviceProfileTypeVM(MobileDeviceProfileType id,IStringLocalizer localizer) {
        Id = id;
        this.localizer = localizer;
    }
}
