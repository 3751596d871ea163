/*
 * Edits a work-apps profile: a list of app files, each held as an Id and a Name inside a JSON
 * object under WorkAppList. The constructors that take a controller and tenant attach a
 * SelectAttachmentsVM limited to .apk and .xapk uploads. The DTO constructor also rebuilds the
 * existing list from dto.Parameters. GetSerializedParams merges newly uploaded files into that
 * list before writing it out.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles;

public class WorkAppToSerialized {
    public Guid Id { get; set; }
    public string Name { get; set; }
}

public class WorkAppsToSerialized {
    public List<WorkAppToSerialized> WorkAppList { get; set; }
}
public class WorkAppsProfileParamsVM : BaseProfileParamsVM {
    public List<WorkAppToSerialized> WorkAppList { get; set; }
    public SelectAttachmentsVM FileUpload { get; set; }
    /// <summary>
    /// Leaves FileUpload null, which GetSerializedParams treats as having no uploads.
    /// </summary>
    public WorkAppsProfileParamsVM() : base() {
        WorkAppList = new List<WorkAppToSerialized>();
    }

    public WorkAppsProfileParamsVM(string controller, Guid tenantId) : base() {
        WorkAppList = new List<WorkAppToSerialized>();
        this.FileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView", controller, tenantId);
        this.FileUpload.FileExtensions = new string[] { ".apk", ".xapk" };
    }

    public WorkAppsProfileParamsVM(MobileDeviceProfileDto dto, string controller, Guid tenantId) : base() {
        this.Id = dto.Id;
        this.Name = dto.Name;
        this.FileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView", controller, tenantId);
        this.FileUpload.FileExtensions = new string[] { ".apk", ".xapk" };
        WorkAppList = new List<WorkAppToSerialized>();
        // Stored parameters must contain a WorkAppList, even an empty one; a null list would make
        // the foreach below throw.
        var deserialized = JsonConvert.DeserializeObject<WorkAppsToSerialized>(dto.Parameters).WorkAppList;
        foreach (var item in deserialized) {
            WorkAppList.Add(new WorkAppToSerialized() {
                Id = item.Id,
                Name = item.Name,
            });
        }
        this.Description = dto.Description;
    }
    public override int ProfileType => (int) Shared.AgentsInventory.MobileDeviceProfileType.Work_Apps;

    public string GetSerializedParams() {
        // When FileUpload or its id list is null, the bound is null and i < null is false, so the
        // loop is skipped. With three ids, entries 0 to 2 are appended, each paired with the name
        // at the same index. The list is changed in place, so a second call appends the same
        // uploads again.
        for (int i = 0; i < FileUpload?.FileResourceIds?.Count; i++) {
                WorkAppList.Add(new WorkAppToSerialized {
                    Id = this.FileUpload.FileResourceIds[i],
                    Name = this.FileUpload.FileResourceNames[i]
                });
        }

        var parameters = new WorkAppsToSerialized {
            WorkAppList = WorkAppList
        };

        return JsonConvert.SerializeObject(parameters);
    }
}
