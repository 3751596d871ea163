/*
 * Parameters for an action that distributes one .msi file and installs it with optional properties
 * and switches. InitializeAsync builds the file-picker model, limited to a single .msi and
 * preloaded with the chosen file. ApplyModelError copies the picker's selection back into
 * MsiFileResourceId after a failed post. FromJson fills this instance from stored JSON and returns
 * it, and ToJson writes the parameters, skipping the picker and base fields.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Common;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Parameters
{
    public class AgentActionTypeDistributeAndInstallMsiPackageParamsVM : BaseAgentActionDefinitionParamsVM
    {
        public override AgentActionType ActionType => AgentActionType.DistributeAndInstallMsiPackage;

        /// <summary>
        /// Picker state is excluded from ToJson and rebuilt by InitializeAsync.
        /// </summary>
        [JsonIgnore]
        public SelectAttachmentsVM FileUpload { get; set; }

        [Display(Name = "File *.MSI")]
        [Required(ErrorMessage = "File *.MSI is required!")]
        public Guid? MsiFileResourceId { get; set; }

        [Display(Name = "Properties")]
        public List<KeyValueDto> Properties { get; set; } = [];

        [Display(Name = "Slient mode")]
        public bool SilentMode { get; set; } = true;

        [Display(Name = "No restart")]
        public bool NoRestart { get; set; }

        [Display(Name = "Verbose logging")]
        public bool VerboseLogging { get; set; }

        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Copies field by field instead of returning the deserialized object, so the caller keeps
        /// this instance with its Name, Description and Id. A property absent from the JSON takes
        /// the new object's default; for example, SilentMode becomes true and Properties an empty
        /// list.
        /// </summary>
        public override BaseAgentActionDefinitionParamsVM FromJson(string value)
        {
            var d = JsonConvert.DeserializeObject<AgentActionTypeDistributeAndInstallMsiPackageParamsVM>(value);

            MsiFileResourceId = d.MsiFileResourceId;
            Properties = d.Properties;
            SilentMode = d.SilentMode;
            NoRestart = d.NoRestart;
            VerboseLogging = d.VerboseLogging;

            return this;
        }

        /// <summary>
        /// Requires the user to carry a DralaDexId claim; Value throws when it is missing.
        /// </summary>
        public override async Task InitializeAsync(ApiContext apiContext, ClaimsPrincipal user)
        {
            var fileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView2", "AgentActionDefinition", user.GetDralaDexId().Value);

            var cfg = await apiContext.Configuration.GetAttachmentsConfiguration();

            // Configured limits are applied first; the assignments after it then set the extension
            // and file count, overriding whatever those limits held.
            FileUpload = fileUpload.ApplyLimits(cfg);
            FileUpload.FileExtensions = [".msi"];
            FileUpload.HideLabel = true;
            FileUpload.MaxFileCount = 1;

            // Prefills the picker with the stored file's name and id, so editing shows the current
            // choice.
            if (MsiFileResourceId.HasValue)
            {
                var resource = await apiContext.FileResources.GetFileResourceDtoAsync(MsiFileResourceId.Value);
                FileUpload.FileResourceNames = [resource.Name];
                FileUpload.FileResourceIds = [resource.Id];
            }
        }

        public override void ApplyModelError(Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary modelState)
        {
            // Takes the first picked file and needs FileUpload to be non-null. The Required error
            // is removed only when an id came back, so an empty picker keeps the error.
            MsiFileResourceId = FileUpload.FileResourceIds?.FirstOrDefault();

            if (MsiFileResourceId != null)
            {
                modelState.Remove(nameof(MsiFileResourceId));
            }
        }
    }
}
