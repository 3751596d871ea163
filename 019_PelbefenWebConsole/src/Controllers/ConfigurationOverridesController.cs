/*
 * Serves and saves agent desktop configuration overrides for an organization, location, agent or
 * user scope through the configuration API. The two GET actions choose a template by whether a
 * user id is present, wrap it in a ConfigurationOverrideFormVM with the scope ids, and await
 * Initialize before rendering a partial view. The POST turns the form's key values into an
 * UpdateConfigurationOverrideCommand. It answers with JSON: success true, a response from
 * JsonNotSucceedEditPartial on validation or API errors, or success false with re-rendered form
 * HTML when an exception occurs.
 */
using AutoMapper;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides.Commands;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates.Queries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class ConfigurationOverridesController : BaseHorizonController
    {

        private readonly IHtmlLocalizer<SharedResource> sharedLocalizer;


        public ConfigurationOverridesController(ApiContext apiContext, NotificationService notificationService, IHtmlLocalizer<SharedResource> sharedLocalizer, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            this.sharedLocalizer = sharedLocalizer;
        }


        public async Task<ActionResult> Edit(Guid? organizationStructureId = null, Guid? locationStructureId = null, Guid? agentId = null, Guid? userId = null)
        {
            // Only a user id selects the user-level template. With userId null and only agentId
            // set, for example, AgentDesktop is used.
            var isAuthUserEditing = userId.HasValue == true;
            var configurationTemplateId = isAuthUserEditing ? ConfigurationKey.AgentDesktop_User : ConfigurationKey.AgentDesktop;

            var template = await this.apiContext.ConfigurationTemplates.GetAsync(configurationTemplateId);

            var model = new ConfigurationOverrideFormVM(template)
            {
                OrganizationStructureId = organizationStructureId,
                LocationStructureId = locationStructureId,
                AgentId = agentId,
                UserId = userId,
            };

            // Every attribute records the scope ids the form was opened for, and this happens
            // before Initialize runs.
            foreach (var item in model.Configuration.Attributes)
            {
                item.SourceOrganizationStructureId = organizationStructureId;
                item.SourceLocationStructureId = locationStructureId;
                item.SourceAgentId = agentId;
                item.SourceUserId = userId;
            }

            // Initialize is awaited before rendering. Unlike ConfigurationFormPartial, it gets no
            // inheritance type or group id here.
            await model.Initialize(this.apiContext);

            return PartialView("Edit", model);
        }

        [HttpPost]
        public async Task<IActionResult> Edit(ConfigurationOverrideFormVM model)
        {
            // An invalid posted form returns before any API call is made.
            if (!this.ModelState.IsValid)
            {
                var result = await JsonNotSucceedEditPartial(model);
                return result;
            }

            try
            {
                // Every key value is sent with its Override flag, not only the overridden ones.
                // All four scope ids are passed as posted, nulls included.
                var request = new UpdateConfigurationOverrideCommand()
                {
                    ConfigurationTemplateId = model.ConfigurationTemplateId,
                    ConfigurationGroupId = model.ConfigurationGroupId,
                    OrganizationalStructureId = model.OrganizationStructureId,
                    LocationStructureId = model.LocationStructureId,
                    AgentId = model.AgentId,
                    UserId = model.UserId,
                    Values = model.Configuration.KeyValues.ToList().ConvertAll(x => new DTO.Settings.ConfigurationOverrides.ConfigurationOverrideDto()
                    {
                        Key = x.Key,
                        Value = x.Value,
                        Override = x.Override,
                    })
                };

                var apiResult = await this.apiContext.ConfigurationOverride.UpdateAsync(request);

                // The backend reports per-key errors in its result rather than throwing. They go
                // into ModelState, and any of them makes the response report failure.
                model.Configuration.ApplyErrorsToModelState(this.ModelState, apiResult);
                if (!this.ModelState.IsValid)
                {
                    return await JsonNotSucceedEditPartial(model);
                }
                return Json(new { success = true }); ;
            }
            catch (Exception ex)
            {
                // The empty key makes the exception message a model-level error. The form is then
                // rendered to an HTML string so the client can replace its copy.
                this.ModelState.AddModelError("", ex.Message);

                var viewHtml = await ControllerExtensions.RenderViewAsync(this, "Edit", model, true);
                return Json(new { success = false, viewHtml });
            }
        }



        [HttpGet]
        public async Task<IActionResult> ConfigurationFormPartial(Guid? organizationStructureId = null, Guid? locationStructureId = null, Guid? agentId = null, Guid? userId = null, Guid? configurationGroupId = null, ConfigurationInheritanceType? inheritType = null)
        {
            // The "Configuration" prefix makes the partial's field names match the Configuration
            // property of ConfigurationOverrideFormVM, so the POST Edit action can bind them.
            ViewData.TemplateInfo.HtmlFieldPrefix = "Configuration";


            var isAuthUserEditing = userId.HasValue == true;
            var configurationTemplateId = isAuthUserEditing ? ConfigurationKey.AgentDesktop_User : ConfigurationKey.AgentDesktop;

            var template = await this.apiContext.ConfigurationTemplates.GetAsync(configurationTemplateId);
            var model = new ConfigurationOverrideFormVM(template)
            {
                OrganizationStructureId = organizationStructureId,
                LocationStructureId = locationStructureId,
                AgentId = agentId,
                UserId = userId,
            };

            // The inheritance type and group id reach Initialize only through this action.
            // Attributes here are not given source scope ids.
            await model.Initialize(this.apiContext, inheritType, configurationGroupId);

            // Only the Configuration sub-model is rendered, so the result is form fields rather
            // than a whole Edit view.
            return PartialView("~/Views/Configurations/_ConfigurationFormPartialView.cshtml", model.Configuration);
        }



    }
}
