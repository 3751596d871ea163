/*
 * Shows and saves the CMDB general configuration, which holds one flag: whether persons inherit
 * access permission relations from their user groups. Index reads the CMDB configuration from the
 * API and copies that flag into a fresh view model. SaveGeneralConfiguration writes the flag back
 * as a key/value update command. The user is then redirected to Index after every save, and a
 * success notification appears only when ModelState is still valid.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.Configuration;
using Pelbefen.Web.Console.Services;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Commands;

namespace Pelbefen.Web.Console.Controllers
{
    public class ConfigurationCMDBController : BaseHorizonController
    {
        private readonly IHtmlLocalizer<SharedResource> sharedLocalizer;
        public ConfigurationCMDBController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper, IHtmlLocalizer<SharedResource> sharedLocalizer) : base(apiContext, notifficationService, mapper)
        {
            this.sharedLocalizer = sharedLocalizer;
        }

        [AuthorizePolice(PermissionCode.FullAccessToCMDBConfiguration)]
        public async Task<IActionResult> Index()
        {
            var result = await apiContext.Configuration.GetCMDBConfiguration();
            var cmdbConfigModel = new CMDBConfigurationVM();
            // Only this one value is copied from the API result into the new view model.
            cmdbConfigModel.General.InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled = result.General.InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled;

            return View(cmdbConfigModel);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToCMDBConfiguration)]
        public async Task<IActionResult> SaveGeneralConfiguration(CMDBConfigurationVM model)
        {
            // The configuration API takes string values, so the boolean is sent as "1" for true
            // and "0" for false.
            var updateCommand = new UpdateConfigurationCommand
            {
                Values = new List<ConfigurationDto>(){
                    new ConfigurationDto(){ Key= ConfigurationKey.InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled,
                        Value= model.General.InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled ? "1" : "0" },
                }
            };
            var apiResult = await apiContext.Configuration.UpdateAsync(updateCommand, Guid.NewGuid());
            ApplyModelErrors(apiResult);
            // ApplyModelErrors runs first, so whatever it adds to ModelState decides whether the
            // "Saved..." notification is sent.
            if (ModelState.IsValid)
            {
                await Notify(sharedLocalizer["Saved..."].Value, ResultMessageLevel.Success);
            }
            // Redirects whether or not the save succeeded.
            return RedirectToAction("Index");
        }
    }
}
