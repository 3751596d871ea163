/*
 * Holds the parameters for distributing and running a .bat file. Only the stored file resource id
 * and the argument string go to JSON; the upload widget and the code editor are marked JsonIgnore
 * and serve only the view. InitializeAsync builds the widget and, when a file is already set,
 * loads its name, id and text. After a post, ApplyModelError copies the id chosen in the widget
 * back into BatResourceId. FileUpload must therefore be set before ApplyModelError runs.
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
    public class AgentActionTypeDistributeAndExecuteBatchFileParamsVM : BaseAgentActionDefinitionParamsVM, IHorizonEditorVM, IFileUploadVM
    {
        public override AgentActionType ActionType => AgentActionType.DistributeAndExecuteBatchFile;
        [JsonIgnore]
        public SelectAttachmentsVM FileUpload { get; set; }
        [Display(Name = "File *.BAT")]
        public Guid? BatResourceId { get; set; }
        [Display(Name = "Arguments")]
        public string Arguments { get; set; }
        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
        /// <summary>
        /// Copies only BatResourceId and Arguments from the parsed copy. The editor text is not
        /// part of the JSON, so InitializeAsync reloads it from the file.
        /// </summary>
        public override BaseAgentActionDefinitionParamsVM FromJson(string value)
        {
            var source = JsonConvert.DeserializeObject<AgentActionTypeDistributeAndExecuteBatchFileParamsVM>(value);
            BatResourceId = source.BatResourceId;
            Arguments = source.Arguments;
            return this;
        }
        public override async Task InitializeAsync(ApiClient.ApiContext apiContext, ClaimsPrincipal user)
        {
            // GetDralaDexId must have a value, or .Value throws; configured upload limits
            // apply before the settings below override them.
            FileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView2", "AgentActionDefinition", user.GetDralaDexId().Value).ApplyLimits(await apiContext.Configuration.GetAttachmentsConfiguration());
            // The widget accepts one .bat file at most and shows no label of its own. After an
            // upload it calls the client function onUploadFile.
            FileUpload.FileExtensions = new[] { ".bat" };
            FileUpload.HideLabel = true;
            FileUpload.MaxFileCount = 1;
            FileUpload.OnUploadSuccessFunction = "onUploadFile";
            if (BatResourceId.HasValue)
            {
                // Makes two requests for the same id. The metadata gives the name and id for the
                // widget, and the file body is read as a string into the editor.
                var fileResource = await apiContext.FileResources.GetFileResourceDtoAsync(BatResourceId.Value);
                var fileResponse = await apiContext.FileResources.GetAsync(BatResourceId.Value);
                // Both lists hold one element, so the widget shows the stored file as already
                // chosen.
                FileUpload.FileResourceNames = [fileResource.Name];
                FileUpload.FileResourceIds = [fileResource.Id];
                Editor.Value = await fileResponse.GetStringContentAsync();
            }
        }
        public override void ApplyModelError(ModelStateDictionary modelState)
        {
            // The widget's first id becomes BatResourceId. A null list yields null, and then the
            // existing model state is left as it was.
            BatResourceId = FileUpload.FileResourceIds?.FirstOrDefault();
            if (BatResourceId.HasValue)
            {
                // Once an id is recovered, any binding or validation entry for BatResourceId is
                // removed so that it no longer blocks the form.
                modelState.Remove("BatResourceId");
            }
        }
        [JsonIgnore]
        public HorizonEditor Editor { get; set; } = new HorizonEditor("Editor_Value", "", "bat", null);
    }
}
