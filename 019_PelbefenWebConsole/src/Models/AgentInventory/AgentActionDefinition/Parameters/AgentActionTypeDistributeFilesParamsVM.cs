/*
 * Parameters for an action that copies several uploaded files to a required target directory.
 * InitializeAsync builds the picker with the configured limits and fills it, in stored order, with
 * the name and id of each file, fetched one call at a time. ApplyModelError takes the picker's
 * list back after a failed post. FromJson overwrites this instance's two fields from JSON, and
 * ToJson writes them, skipping the picker and base fields.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Common;
using Pelbefen.Web.Console.Models.Others;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Parameters
{
    public class AgentActionTypeDistributeFilesParamsVM : BaseAgentActionDefinitionParamsVM
    {
        public override AgentActionType ActionType => AgentActionType.DistributeFiles;

        [JsonIgnore]
        public SelectAttachmentsVM FileUpload { get; set; }

        [Display(Name = "Files")]
        [Required(ErrorMessage = "Files are required!")]
        public List<Guid> FileResourceIds { get; set; }

        [Display(Name = "Target directory")]
        [Required(ErrorMessage = "Target directory is required!")]
        public string DestinationDirectory { get; set; }

        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        public override BaseAgentActionDefinitionParamsVM FromJson(string value)
        {
            var d = JsonConvert.DeserializeObject<AgentActionTypeDistributeFilesParamsVM>(value);

            FileResourceIds = d.FileResourceIds;
            DestinationDirectory = d.DestinationDirectory;

            return this;
        }

        public override async Task InitializeAsync(ApiContext apiContext, ClaimsPrincipal user)
        {
            var fileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView2", "AgentActionDefinition", user.GetDralaDexId().Value);

            var cfg = await apiContext.Configuration.GetAttachmentsConfiguration();

            FileUpload = fileUpload.ApplyLimits(cfg);
            FileUpload.HideLabel = true;

            // Both lists are replaced before the loop, so the picker holds only the files loaded
            // below. For example, two stored ids give two names and two ids in the same order.
            FileUpload.FileResourceNames = [];
            FileUpload.FileResourceIds = [];

            // With no stored ids, the loop does nothing and leaves an empty picker instead of
            // throwing on null.
            foreach (var id in FileResourceIds ?? [])
            {
                var resource = await apiContext.FileResources.GetFileResourceDtoAsync(id);
                FileUpload.FileResourceNames.Add(resource.Name);
                FileUpload.FileResourceIds.Add(resource.Id);
            }
        }

        public override void ApplyModelError(Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary modelState)
        {
            // Takes over the picker's list reference; Any throws if that list is null. The
            // Required error is cleared only when at least one file is present.
            FileResourceIds = FileUpload.FileResourceIds;

            if (FileResourceIds.Any())
            {
                modelState.Remove(nameof(FileResourceIds));
            }
        }
    }
}
