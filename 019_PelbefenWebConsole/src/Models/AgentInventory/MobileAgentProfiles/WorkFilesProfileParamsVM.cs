/*
 * Runs the same round trip as the work-apps profile, but for general work files kept under
 * WorkFileList, and the upload picker's FileExtensions is left as SelectAttachmentsVM sets it. The
 * DTO constructor reads the existing entries from dto.Parameters. GetSerializedParams appends the
 * uploaded files, pairing each FileResourceIds entry with the FileResourceNames entry at the same
 * index, then writes the whole list as JSON.
 */
using Newtonsoft.Json;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles;

public class WorkFileToSerialized {
    public Guid Id { get; set; }
    public string Name { get; set; }
}

public class WorkFilesToSerialized {
    public List<WorkFileToSerialized> WorkFileList { get; set; }
}

public class WorkFileProfileParamsVM : BaseProfileParamsVM {
    public List<WorkFileToSerialized> WorkFileList {  get; set; }
    public SelectAttachmentsVM FileUpload { get; set; }
    public WorkFileProfileParamsVM() : base() {
        WorkFileList = new List<WorkFileToSerialized>();
    }
    public WorkFileProfileParamsVM(string controller, Guid tenantId) : base() {
        WorkFileList = new List<WorkFileToSerialized>();
        this.FileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView", controller,tenantId);
    }

    public WorkFileProfileParamsVM(MobileDeviceProfileDto dto, string controller, Guid tenantId) : base() {
        this.Id = dto.Id;
        this.Name = dto.Name;
        this.FileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView", controller,tenantId);
        WorkFileList = new List<WorkFileToSerialized>();
        // Stored parameters must contain a WorkFileList, even an empty one; a null list would make
        // the foreach below throw.
        var deserialized = JsonConvert.DeserializeObject<WorkFilesToSerialized>(dto.Parameters).WorkFileList;
        foreach (var item in deserialized) {
            WorkFileList.Add(new WorkFileToSerialized() {
                Id = item.Id,
                Name = item.Name,
            });
        }
        this.Description = dto.Description;
    }

    public override int ProfileType => (int) MobileDeviceProfileType.Work_Files;

    public string GetSerializedParams() {
        // Appends to WorkFileList in place, so calling this twice on one instance adds the uploads
        // twice. A null FileUpload makes the bound null and skips the loop, and FileResourceNames
        // must be at least as long as FileResourceIds.
        for (int i = 0; i < FileUpload?.FileResourceIds?.Count; i++) {
            WorkFileList.Add(new WorkFileToSerialized {
                Id = this.FileUpload.FileResourceIds[i],
                Name = this.FileUpload.FileResourceNames[i]
            });
        }
        var parameters = new WorkFilesToSerialized {
            WorkFileList = WorkFileList
        };

        return JsonConvert.SerializeObject(parameters);
    }
}
