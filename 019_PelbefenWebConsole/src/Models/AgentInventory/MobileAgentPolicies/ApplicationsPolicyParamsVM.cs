/*
 * Holds the application-management part of a mobile agent policy: seven on/off flags plus lists of
 * allowed and forbidden applications, converted to and from a JSON string. The string constructor
 * reads the JSON through ApplicationsPolicyToSerialized and turns each stored Application into a
 * MobileDeviceAppVM. GetSerializedParams goes the other way and keeps only Id and PackageName.
 * Icon and display name are not part of the JSON, so after loading from a string a caller runs
 * GetApplications against the API to fill them in for entries that have an Id.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Queries;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies;

/// <summary>
/// Stored shape of one listed app. Id is nullable, so an entry can be saved by package name alone,
/// and GetApplications then leaves its icon and name untouched.
/// </summary>
public class Application {
    public Guid? Id { get; set; }
    public string PackageName { get; set; }
}

/// <summary>
/// JSON shape of the policy parameters. Newtonsoft uses the property names as keys, so renaming a
/// property here changes the format of strings already stored.
/// </summary>
public class ApplicationsPolicyToSerialized {
    //Mobile Application Management
    public bool AllowedAppsInstallation { get; set; }
    public bool AllowedAppsUninstalling { get; set; }
    public bool AllowedUnknownSourcesInstall { get; set; }
    public bool ForcedAppsVerification { get; set; }
    public bool AllowedApplicationsControl { get; set; }
    public bool AllowedSystemWindows { get; set; }
    public bool AllowedSmartSwitch { get; set; }

    public List<Application> AllowedApplications { get; set; }
    public List<Application> ForbiddenApplications { get; set; }
}

public class ApplicationsPolicyParamsVM {
    [Display(Name = "Allow installation of applications")]
    public bool AllowedAppsInstallation { get; set; }
    [Display(Name = "Allow uninstalling of applications")]
    public bool AllowedAppsUninstalling { get; set; }
    [Display(Name = "Allow installation from unknown sources")]
    public bool AllowedUnknownSourcesInstall { get; set; }
    [Display(Name = "Force applications verification")]
    public bool ForcedAppsVerification { get; set; }
    [Display(Name = "Allow applications control")]
    public bool AllowedApplicationsControl { get; set; }
    [Display(Name = "Allow system windows")]
    public bool AllowedSystemWindows { get; set; }
    [Display(Name = "Allow SmartSwitch use")]
    public bool AllowedSmartSwitch { get; set; }


    public List<MobileDeviceAppVM> AllowedApplications { get; set; }
    public List<MobileDeviceAppVM> ForbiddenApplications { get; set; }
    /// <summary>
    /// Starts with empty lists so that GetSerializedParams can project them without null checks.
    /// </summary>
    public ApplicationsPolicyParamsVM() {
        AllowedApplications = new List<MobileDeviceAppVM>();
        ForbiddenApplications = new List<MobileDeviceAppVM>();
    }
    public ApplicationsPolicyParamsVM(string parameters) {
        var deserialized = JsonConvert.DeserializeObject<ApplicationsPolicyToSerialized>(parameters);
        this.AllowedAppsInstallation = deserialized.AllowedAppsInstallation;
        this.AllowedAppsUninstalling = deserialized.AllowedAppsUninstalling;
        this.AllowedUnknownSourcesInstall = deserialized.AllowedUnknownSourcesInstall;
        this.ForcedAppsVerification = deserialized.ForcedAppsVerification;
        this.AllowedApplicationsControl = deserialized.AllowedApplicationsControl;
        this.AllowedSystemWindows = deserialized.AllowedSystemWindows;
        this.AllowedSmartSwitch = deserialized.AllowedSmartSwitch;
        // A list missing from the JSON, null after deserializing, becomes an empty list. For
        // example, parameters holding only the seven flags give two empty lists.
        this.AllowedApplications = (deserialized.AllowedApplications ?? new List<Application>()).Select(a => new MobileDeviceAppVM { Id = a.Id, PackageName = a.PackageName }).ToList();
        this.ForbiddenApplications = (deserialized.ForbiddenApplications ?? new List<Application>()).Select(a => new MobileDeviceAppVM { Id = a.Id, PackageName = a.PackageName }).ToList();
    }
    /// <summary>
    /// Fetches every unique mobile device app once and matches entries by Id. Entries with a null
    /// Id are skipped, and an Id not found in the result sets IconId and Name to null.
    /// </summary>
    public async Task GetApplications(ApiContext apiContext) {
        var apps = await apiContext.UniqueMobileDeviceApp.GetAllAsync();
        foreach (var allow in this.AllowedApplications.Where(x => x.Id != null)) {
            allow.IconId = apps.FirstOrDefault(x => x.Id == allow.Id)?.IconId;
            allow.Name = apps.FirstOrDefault(x => x.Id == allow.Id)?.Name;
        }
        foreach (var forbidden in this.ForbiddenApplications.Where(x => x.Id != null)) {
            forbidden.IconId = apps.FirstOrDefault(x => x.Id == forbidden.Id)?.IconId;
            forbidden.Name = apps.FirstOrDefault(x => x.Id == forbidden.Id)?.Name;
        }
    }
    /// <summary>
    /// Only Id and PackageName are written, so the IconId and Name filled in by GetApplications are
    /// dropped and must be fetched again after the next load.
    /// </summary>
    public string GetSerializedParams() {
        var parameters = new ApplicationsPolicyToSerialized() {
            AllowedAppsInstallation = AllowedAppsInstallation,
            AllowedAppsUninstalling = AllowedAppsUninstalling,
            AllowedUnknownSourcesInstall = AllowedUnknownSourcesInstall,
            ForcedAppsVerification = ForcedAppsVerification,
            AllowedApplicationsControl = AllowedApplicationsControl,
            AllowedSystemWindows = AllowedSystemWindows,
            AllowedSmartSwitch = AllowedSmartSwitch,
            AllowedApplications = AllowedApplications.Select(x => new Application { 
                Id = x.Id,
                PackageName = x.PackageName
            }).ToList(),
            ForbiddenApplications = ForbiddenApplications.Select(x => new Application {
                Id = x.Id,
                PackageName = x.PackageName
            }).ToList(),
        };
        return JsonConvert.SerializeObject(parameters);
    }
    /// <summary>
    /// Sets all seven flags at once and leaves both application lists unchanged.
    /// </summary>
    public void SetValueForAll(bool value) {
        this.AllowedAppsInstallation = value;
        this.AllowedAppsUninstalling = value;
        this.AllowedUnknownSourcesInstall = value;
        this.ForcedAppsVerification = value;
        this.AllowedApplicationsControl = value;
        this.AllowedSystemWindows = value;
        this.AllowedSmartSwitch = value;
    }
}
