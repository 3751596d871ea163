/*
 * Holds the parameters for distributing and importing a .reg file. The only value stored in JSON
 * is the file resource id; the upload widget and the plain-text editor are JsonIgnore and serve
 * the view. InitializeAsync builds the widget and, when a file is set, loads its name, id and text
 * into the widget and editor. After a post, ApplyModelError copies the id chosen in the widget
 * back into RegeditResourceId, so FileUpload must be set first.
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
    public class AgentActionTypeDistributeAndImportRegFileParamsVM : BaseAgentActionDefinitionParamsVM, IHorizonEditorVM, IFileUploadVM
    {
        public override AgentActionType ActionType => AgentActionType.DistributeAndImportRegFile;
        [JsonIgnore]
        public SelectAttachmentsVM FileUpload { get; set; }
        [Display(Name = "File *.REG")]
        public Guid? RegeditResourceId { get; set; }
        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
        /// <summary>
        /// Has only one field to copy, since this type takes no arguments. It returns this, filled
        /// from the parsed copy.
        /// </summary>
        public override BaseAgentActionDefinitionParamsVM FromJson(string value)
        {
            var source = JsonConvert.DeserializeObject<AgentActionTypeDistributeAndImportRegFileParamsVM>(value);
            RegeditResourceId = source.RegeditResourceId;
            return this;
        }
        public override async Task InitializeAsync(ApiClient.ApiContext apiContext, ClaimsPrincipal user)
        {
            // The user must have a DralaDex id, or .Value throws. After the configured limits, the
            // widget is narrowed to one .reg file and the client upload callback onUploadFile.
            FileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView2", "AgentActionDefinition", user.GetDralaDexId().Value).ApplyLimits(await apiContext.Configuration.GetAttachmentsConfiguration());
            FileUpload.FileExtensions = new[] { ".reg" };
            FileUpload.HideLabel = true;
            FileUpload.MaxFileCount = 1;
            FileUpload.OnUploadSuccessFunction = "onUploadFile";
            if (RegeditResourceId.HasValue)
            {
                // Two requests for the same id: the metadata fills the widget, and the body is
                // read as text into the editor.
                var fileResource = await apiContext.FileResources.GetFileResourceDtoAsync(RegeditResourceId.Value);
                var fileResponse = await apiContext.FileResources.GetAsync(RegeditResourceId.Value);
                FileUpload.FileResourceNames = [fileResource.Name];
                FileUpload.FileResourceIds = [fileResource.Id];
                Editor.Value = await fileResponse.GetStringContentAsync();
            }
        }
        public override void ApplyModelError(ModelStateDictionary modelState)
        {
            // The first id from the widget becomes RegeditResourceId. When it is present, the
            // RegeditResourceId model-state entry is removed so the form can pass validation.
            RegeditResourceId = FileUpload.FileResourceIds?.FirstOrDefault();
            if (RegeditResourceId.HasValue)
            {
                modelState.Remove("RegeditResourceId");
            }
        }
        [JsonIgnore]
        public HorizonEditor Editor { get; set; } = new HorizonEditor("Editor_Value", "", "plaintext", null);
    }
}
