/*
 * Serves per-user UI configuration values as JSON, reading and writing them through the inherited
 * apiContext. GetByViewDefinition returns the first configuration value attached to a view
 * definition, Update passes an update command straight through, and AddOrUpdate looks up an entry
 * by key and view definition, then either creates or updates it and raises a localized
 * notification.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.UIConfiguration;
using Pelbefen.Web.DTO.Settings.UIConfiguration.Commands;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class UserUIConfigurationsController : BaseHorizonController
    {
        private readonly IStringLocalizer<UserUIConfigurationsController> localizer;
        public UserUIConfigurationsController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper, IStringLocalizer<UserUIConfigurationsController> localizer) : 
            base(apiContext, notifficationService, mapper)
        {
            this.localizer = localizer;
        }

        public async Task<JsonResult> GetByViewDefinition(Guid? key)
        {
            try
            {
                if (key is not null)
                {
                    // If the definition has no configurations, FirstOrDefault gives null and the
                    // reply body is null rather than false, so "no value" differs from "no key or
                    // failure".
                    var result = await apiContext.UserUIViewDefinitions.WithUIConfigurations().GetAsync(key.Value);
                    return Json(result.UIConfigurations.FirstOrDefault()?.Value);
                }
            }
            catch { }
            // Reached for a null key and for any exception in the lookup, because the empty catch
            // swallows it.
            return Json(false);
        }

        public async Task<JsonResult> Update(UpdateUIConfigurationCommand dto)
        {
            await apiContext.UserUIConfigurations.UpdateAsync(dto, dto.Id);
            return Json(true);
        }
        [HttpPost]
        public async Task<JsonResult> AddOrUpdate([FromQuery] string key, [FromQuery] Guid viewDefinitionId, [FromForm]string? data)
        {
            var existed = await apiContext.UserUIConfigurations.GetByKeyAndViewDefinitionAsync(key, viewDefinitionId);
            // Results are filtered again by view definition id, so an entry belonging to another
            // definition is never overwritten; when nothing matches, a new entry is created.
            var existedFirst = existed.FirstOrDefault(x => x.UIViewDefinitionId == viewDefinitionId);
            if (existedFirst is null)
            {
                var createUiConfigurationCommand = new CreateUIConfigurationCommand
                {
                    Key = key,
                    Value = data,
                    UIViewDefinitionId = viewDefinitionId,
                };
                await apiContext.UserUIConfigurations.CreateAsync(createUiConfigurationCommand);
            }
            else
            {
                // The existing Id is kept, so the stored value for this key and definition is
                // replaced, and a null data is sent as the new Value.
                var updateUiConfigurationCommand = new UpdateUIConfigurationCommand
                {
                    Id = existedFirst.Id,
                    Key = key,
                    Value = data,
                    UIViewDefinitionId = viewDefinitionId,
                };
                await apiContext.UserUIConfigurations.UpdateAsync(updateUiConfigurationCommand, updateUiConfigurationCommand.Id);
            }
            // Sent only after the create or update call returned without throwing.
            await Notify(localizer["Changes have been saved"], ResultMessageLevel.Info);
            return Json(true);
        }
    }
}
