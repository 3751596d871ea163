/*
 * Serves the Windows credential screens: a grid page, permission-checked JSON feeds for the grid
 * and for pick lists, and Create, Edit and Remove dialogs. Unlike the SNMP controller, data goes
 * through an injected CredentialWindowsClient, while the ApiContext is only passed to the base
 * class. Passwords are encrypted with SecretCryptography before being mapped into API commands.
 * The Edit dialog never sends the stored password back, so every save encrypts whatever password
 * the user posts. Create and Edit POST return JSON, either success or the re-rendered dialog HTML.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Pelbefen.Shared;
using Pelbefen.Web.Console;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient;

using Pelbefen.Shared.Cryptography;
using Pelbefen.Web.DTO.Settings.Credentials.Windows;
using Pelbefen.Web.DTO.Settings.CredentialWindows.Commands;
using Pelbefen.Web.DTO.Settings.CredentialWindows.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    public class CredentialsWindowsController : BaseHorizonController
    {
        /// <summary>
        /// Dedicated API client that every data action in this controller uses for reads, creates,
        /// updates and deletes.
        /// </summary>
        private readonly CredentialWindowsClient credentialClient;

        /// <summary>
        /// Module controller 
        /// </summary>
        public CredentialsWindowsController(CredentialWindowsClient credentialClient, ApiContext apiContext, NotificationService notificationService, IMapper mapper)
            : base(apiContext, notificationService, mapper)
        {
            this.credentialClient = credentialClient;
        }

        [AuthorizePolice(PermissionCode.FullAccessToCredentialsWindows)]
        public Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // The grid view model and optional view definition are passed to the shared base
            // helper, as in the other credential controllers.
            return GridResult(new CredentialsWindowsGridVM(), viewDefinitionId);
        }

        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // The attribute marks this action as secured internally, so permission is checked
            // here. A user with any of the listed codes gets the data, and everyone else gets a
            // ForbidResult.
            if (!User.HasPermission(PermissionCode.AccessToPreviewCredentialsWindowsList)
                && !User.HasPermission(PermissionCode.FullAccessToCredentialsWindows)
                && !User.HasPermission(PermissionCode.FullAccessToCredentialsWindows)
                && !User.HasPermission(PermissionCode.FullAccessToCredentialsWindows)
                && !User.HasPermission(PermissionCode.FullAccessToCredentialsWindows)
                && !User.HasPermission(PermissionCode.FullAccessToCredentialsWindows))
            {
                return Forbid();
            }
            // Every record is fetched, mapped to grid rows, and then filtered, sorted and paged in
            // memory by the Kendo request.
            var data = await credentialClient.GetAllAsync();
            var credentialVM = mapper.Map<List<CredentialsWindowsGridInlineVM>>(data);
            var result = credentialVM.ToDataSourceResult(request);

            return Json(result);
        }

        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
        {
            // Besides the Windows credential permissions, this feed is also open to users who may
            // preview the network definitions list.
            if (!User.HasPermission(PermissionCode.AccessToPreviewCredentialsWindowsList)
                && !User.HasPermission(PermissionCode.FullAccessToCredentialsWindows)
                && !User.HasPermission(PermissionCode.AccessToPreviewNetworkDefinitionsList))
            {
                // The return type is JsonResult, so a ForbidResult can't be returned here. Instead
                // a null JSON body is sent with status 403.
                return new JsonResult(null) { StatusCode = (int)System.Net.HttpStatusCode.Forbidden };
            }
            var credential = await credentialClient.GetAllAsync();
            var credentialVM = mapper.Map<List<CredentialsWindowsListInlineVM>>(credential);
            var result = await credentialVM.ToDataSourceResultAsync(request);

            return Json(result);
        }

        /// <summary>
        /// The partial view for creating new record
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToAddCredentialsWindows)]
        public IActionResult Create()
        {
            // An empty view model is used because Windows credentials, unlike SNMP, have no
            // prefilled defaults.
            var credential = new CredentialsWindowsVM();
            return PartialView("Create", credential);
        }

        /// <summary>
        /// Stores new record into the database
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddCredentialsWindows)]
        public async Task<ActionResult> Create(CredentialsWindowsVM credential)
        {
            if (!ModelState.IsValid)
            {
                var result = await this.RenderViewAsync("Create", credential, true);
                return Json(new { success = false, content = result });
            }
            Guid? resultId = null;

            try
            {
                // The password is replaced with its encrypted form on the view model itself, so
                // the mapped command carries only ciphertext. If a later step fails, the
                // re-rendered form is built from this already-modified model.
                credential.Password = SecretCryptography.Encrypt(credential.Password);

                var windowsCommand = mapper.Map<CreateCredentialWindowsCommand>(credential);
                ApiResponse<CredentialWindowsDto> record = await credentialClient.CreateAsync(windowsCommand);

                // Stays null when the response or its content is null. The id is returned so the
                // client can refer to the new record.
                resultId = record?.Content?.Id;
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
                var result = await this.RenderViewAsync("Create", credential, true);
                return Json(new { success = false, content = result });
            }

            // Callers get the new record's id alongside success, which the SNMP Create does not
            // provide.
            return Json(new { success = true, id = resultId });
        }

        /// <summary>
        /// The partial view for editing existing record
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToEditCredentialsWindows)]
        public async Task<ActionResult> Edit(Guid id)
        {
            CredentialsWindowsVM? credentialVM = null;

            // The record is loaded and mapped, and then its password is blanked so the value held
            // by the DTO is never placed into the form.
            CredentialWindowsDto credentialDTO = await credentialClient.GetAsync(id);
            credentialVM = mapper.Map<CredentialsWindowsVM>(credentialDTO);
            credentialVM.Password = "";
            return PartialView("Edit", credentialVM);
        }

        /// <summary>
        /// Updates a record into database
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditCredentialsWindows)]
        public async Task<IActionResult> Edit(CredentialsWindowsVM credential)
        {
            if (!ModelState.IsValid)
            {
                var result = await this.RenderViewAsync("Edit", credential, true);
                return Json(new { success = false, content = result });
            }

            try
            {
                // The posted password is encrypted before mapping, the same way as in Create. The
                // command therefore always sends ciphertext for the password field.
                credential.Password = SecretCryptography.Encrypt(credential.Password);

                var windowsCommand = mapper.Map<UpdateCredentialWindowsCommand>(credential);
                // A null posted Id makes .Value throw inside this try, so the failure is shown as
                // a form-level error in the re-rendered dialog.
                await credentialClient.UpdateAsync(windowsCommand, credential.Id.Value);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
                var result = await this.RenderViewAsync("Edit", credential, true);
                return Json(new { success = false, content = result });
            }

            return Json(new { success = true });
        }

        /// <summary>
        /// Deletes a record from database
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToRemoveCredentialsWindows)]
        public async Task<IActionResult> Remove(Guid id)
        {
            ApiResponse response = await credentialClient.RemoveAsync(id);
            // Only a 204 NoContent from the API counts as a successful delete, and any other
            // status is reported to the caller as 400 BadRequest.
            if ((System.Net.HttpStatusCode)response != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }
    }
}
