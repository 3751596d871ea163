/*
 * Holds the parameters for distributing and running a PowerShell script. Only the script's file
 * resource id and an argument string go to JSON; the upload widget and the code editor are
 * JsonIgnore and serve the view. InitializeAsync builds the widget and, when a script is set,
 * loads its metadata and text. After a post, ApplyModelError copies the id chosen in the widget
 * back into PsResourceId. FileUpload must be set before ApplyModelError runs.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Common;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonEditor;
using Pelbefen.Web.DTO.Settings.Configuration;
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;
namespace Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Parameters
{
    public class AgentActionTypeDistributeAndExecutePowerShellScriptParamsVM : BaseAgentActionDefinitionParamsVM, IHorizonEditorVM, IFileUploadVM
    {
        public override AgentActionType ActionType => AgentActionType.DistributeAndExecutePowerShellScript;
        [JsonIgnore]
        public SelectAttachmentsVM FileUpload { get; set; }
        [Display(Name = "File *.PS")]
        public Guid? PsResourceId { get; set; }
        [Display(Name = "Arguments")]
        public string Arguments { get; set; }
        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
        /// <summary>
        /// Copies PsResourceId and Arguments from the parsed copy and returns this. The editor text
        /// is not stored in the JSON.
        /// </summary>
        public override BaseAgentActionDefinitionParamsVM FromJson(string value)
        {
            var source = JsonConvert.DeserializeObject<AgentActionTypeDistributeAndExecutePowerShellScriptParamsVM>(value);
            PsResourceId = source.PsResourceId;
            Arguments = source.Arguments;
            return this;
        }
        public override async Task InitializeAsync(ApiClient.ApiContext apiContext, ClaimsPrincipal user)
        {
            // The user must have a DralaDex id, or .Value throws. The configured upload limits are
            // applied before the assignments below replace specific settings.
            FileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView2", "AgentActionDefinition", user.GetDralaDexId().Value).ApplyLimits(await apiContext.Configuration.GetAttachmentsConfiguration());
            // This assignment replaces whatever extension set ApplyLimits left. The widget accepts
            // only the names in this array.
            FileUpload.FileExtensions = new[] { ".ps1", ".ps1xml", ".ps2", ".ps2xml", ".psc1", ".psc2", ".psd1", ".psdm1", ".psd1", ".psdm1" };
            FileUpload.HideLabel = true;
            FileUpload.MaxFileCount = 1;
            // The widget allows one file, and the client calls onUploadFile after each upload.
            FileUpload.OnUploadSuccessFunction = "onUploadFile";
            if (PsResourceId.HasValue)
            {
                // The metadata gives the name and id shown in the widget. The second request
                // returns the file body, which is read as a string into the editor.
                var fileResource = await apiContext.FileResources.GetFileResourceDtoAsync(PsResourceId.Value);
                var fileResponse = await apiContext.FileResources.GetAsync(PsResourceId.Value);
                FileUpload.FileResourceNames = [fileResource.Name];
                FileUpload.FileResourceIds = [fileResource.Id];
                Editor.Value = await fileResponse.GetStringContentAsync();
            }
        }
        public override void ApplyModelError(ModelStateDictionary modelState)
        {
            // A null id list leaves PsResourceId null and keeps its model-state entry. Any
            // recovered id clears that entry.
            PsResourceId = FileUpload.FileResourceIds?.FirstOrDefault();
            if (PsResourceId.HasValue)
            {
                modelState.Remove("PsResourceId");
            }
        }
        [JsonIgnore]
        public HorizonEditor Editor { get; set; } = new HorizonEditor("Editor_Value", "", "powershell", null);
    }
}
