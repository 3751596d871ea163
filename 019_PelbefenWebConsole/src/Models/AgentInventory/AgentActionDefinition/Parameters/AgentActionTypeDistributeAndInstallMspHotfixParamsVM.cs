/*
 * Parameters for an action that distributes one .msp hotfix and installs it with optional
 * properties and switches. InitializeAsync builds the file picker limited to a single .msp, shows
 * the chosen file, and seeds default reinstall properties when the list is empty. ApplyModelError
 * copies the picker's selection back after a failed post. FromJson fills this instance from stored
 * JSON, and ToJson writes the parameters, leaving out the picker and base fields.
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
    public class AgentActionTypeDistributeAndInstallMspHotfixParamsVM : BaseAgentActionDefinitionParamsVM
    {
        public override AgentActionType ActionType => AgentActionType.DistributeAndInstallMspHotfix;

        [JsonIgnore]
        public SelectAttachmentsVM FileUpload { get; set; }

        [Display(Name = "File *.MSP")]
        [Required(ErrorMessage = "File *.MSP is required!")]
        public Guid? MspFileResourceId { get; set; }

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
        /// A field-by-field copy keeps this instance and its Name, Description and Id. A stored
        /// document lacking a property yields the initializer default, e.g. SilentMode true and an
        /// empty Properties list.
        /// </summary>
        public override BaseAgentActionDefinitionParamsVM FromJson(string value)
        {
            var d = JsonConvert.DeserializeObject<AgentActionTypeDistributeAndInstallMspHotfixParamsVM>(value);

            MspFileResourceId = d.MspFileResourceId;
            Properties = d.Properties;
            SilentMode = d.SilentMode;
            NoRestart = d.NoRestart;
            VerboseLogging = d.VerboseLogging;


            return this;
        }

        /// <summary>
        /// Requires a DralaDexId claim on the user; Value throws when it is missing.
        /// </summary>
        public override async Task InitializeAsync(ApiContext apiContext, ClaimsPrincipal user)
        {
            var fileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView2", "AgentActionDefinition", user.GetDralaDexId().Value);

            var cfg = await apiContext.Configuration.GetAttachmentsConfiguration();

            // The assignments that follow override whatever extension and count limits came from
            // configuration.
            FileUpload = fileUpload.ApplyLimits(cfg);
            FileUpload.FileExtensions = [".msp"];
            FileUpload.HideLabel = true;
            FileUpload.MaxFileCount = 1;

            if (MspFileResourceId.HasValue)
            {
                var resource = await apiContext.FileResources.GetFileResourceDtoAsync(MspFileResourceId.Value);
                FileUpload.FileResourceNames = [resource.Name];
                FileUpload.FileResourceIds = [resource.Id];
            }

            // Seeds the two properties only when the list is empty; an edited definition with one
            // stored property keeps it and gets no defaults. Properties must be non-null here,
            // because Any throws on null.
            if (!Properties.Any())
            {
                Properties =
                [
                    new KeyValueDto("REINSTALLMODE", "ecmus"),
                    new KeyValueDto("REINSTALL", "ALL")
                ];
            }
        }

        public override void ApplyModelError(Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary modelState)
        {
            // Takes the first picked file. The Required error is cleared only when the picker
            // returned an id; otherwise it stays.
            MspFileResourceId = FileUpload.FileResourceIds?.FirstOrDefault();

            if (MspFileResourceId != null)
            {
                modelState.Remove(nameof(MspFileResourceId));
            }
        }
    }
}
