/*
 * Holds the parameters for distributing and running an .exe file: the stored file resource id and
 * an argument string, written to and read from JSON. The upload widget is view-only and marked
 * JsonIgnore. Unlike the script types, this class has no editor, never downloads the file body,
 * and sets no upload callback. InitializeAsync must set FileUpload before ApplyModelError reads
 * it.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Common;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.DTO.Settings.Configuration;
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;
namespace Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Parameters
{
    public class AgentActionTypeDistributeAndExecuteExecutableFileParamsVM : BaseAgentActionDefinitionParamsVM
    {
        public override AgentActionType ActionType => AgentActionType.DistributeAndExecuteExecutableFile;
        [JsonIgnore]
        public SelectAttachmentsVM FileUpload { get; set; }
        [Display(Name = "File *.EXE")]
        public Guid? ExeFileResourceId { get; set; }
        [Display(Name = "Arguments")]
        public string Arguments { get; set; }
        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
        /// <summary>
        /// Copies ExeFileResourceId and Arguments from a freshly parsed instance onto this one and
        /// returns this, so ActionType and FileUpload stay as they are.
        /// </summary>
        public override BaseAgentActionDefinitionParamsVM FromJson(string value)
        {
            var source = JsonConvert.DeserializeObject<AgentActionTypeDistributeAndExecuteExecutableFileParamsVM>(value);
            ExeFileResourceId = source.ExeFileResourceId;
            Arguments = source.Arguments;
            return this;
        }
        public override async Task InitializeAsync(ApiClient.ApiContext apiContext, ClaimsPrincipal user)
        {
            // GetDralaDexId must return a value, or .Value throws. Configured limits are applied
            // first, and the extension and count set below then replace those settings.
            FileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView2", "AgentActionDefinition", user.GetDralaDexId().Value).ApplyLimits(await apiContext.Configuration.GetAttachmentsConfiguration());
            FileUpload.FileExtensions = new[] { ".exe" };
            FileUpload.HideLabel = true;
            FileUpload.MaxFileCount = 1;
            // Only the metadata is fetched, because the binary has no editor to fill. The widget's
            // name and id lists then each hold that single file.
            if (ExeFileResourceId.HasValue)
            {
                var fileResource = await apiContext.FileResources.GetFileResourceDtoAsync(ExeFileResourceId.Value);
                FileUpload.FileResourceNames = [fileResource.Name];
                FileUpload.FileResourceIds = [fileResource.Id];
            }
        }
        public override void ApplyModelError(ModelStateDictionary modelState)
        {
            // Takes the first id the widget holds after a post. When it is present, the stale
            // model-state entry for ExeFileResourceId is removed so that validation does not fail
            // on it.
            ExeFileResourceId = FileUpload.FileResourceIds?.FirstOrDefault();
            if (ExeFileResourceId.HasValue)
            {
                modelState.Remove("ExeFileResourceId");
            }
        }
    }
}
