/*
 * Common base for agent action parameter forms; binding goes through AbstractModelBinder. Every
 * base property is JsonIgnore'd, so serialization writes only a subclass's own parameters while
 * Name, Description and Id stay out of the JSON. Each subclass overrides ToJson and FromJson. The
 * file-based ones also override InitializeAsync and ApplyModelError, whose base versions do
 * nothing.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using System;
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Common
{
    [Microsoft.AspNetCore.Mvc.ModelBinder(typeof(AbstractModelBinder))]
    public abstract class BaseAgentActionDefinitionParamsVM : ModalContentVM
    {
        [JsonIgnore]
        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public string Name { get; set; }

        [JsonIgnore]
        [Display(Name = "Description")]
        public string Description { get; set; }

        [JsonIgnore]
        public string Type => GetType().ToString();

        [JsonIgnore]
        public Guid? Id { get; set; }

        [JsonIgnore]
        public abstract AgentActionType ActionType { get; }

        /// <summary>
        /// Every action type renders through the same editable view path passed here.
        /// </summary>
        public BaseAgentActionDefinitionParamsVM() : base("AgentActionDefinition/EditableAgentActionDefinition")
        {
        }

        public virtual string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        public virtual BaseAgentActionDefinitionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<BaseAgentActionDefinitionParamsVM>(value);
        }

        public virtual Task InitializeAsync(ApiContext apiContext, ClaimsPrincipal user)
        {
            return Task.CompletedTask;
        }

        public virtual void ApplyModelError(Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary modelState)
        {
        }
    }
}
