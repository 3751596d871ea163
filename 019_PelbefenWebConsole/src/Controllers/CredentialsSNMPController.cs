/*
 * Backs the web console's SNMP credential screens: a grid page with its data feed, a lighter list
 * feed, partial-view forms for creating and editing, and removal. Each action calls the
 * CredentialSNMP client on the injected ApiContext, and AutoMapper converts between API DTOs, view
 * models and create or update commands. Form posts answer with JSON: either success true, or
 * success false plus the form re-rendered with its validation or API error messages for the client
 * to swap in. Permission attributes gate each action, except AllForList, which checks permissions
 * itself.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Pelbefen.Shared;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Web.Console;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.Settings.Credentials.SNMP;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.Settings.Credentials.SNMP.Commands;

namespace Pelbefen.Web.Console.Controllers
{
    public class CredentialsSNMPController : BaseHorizonController
    {
        /// <summary>
        /// Holds the same ApiContext handed to the base class, kept here for the CredentialSNMP
        /// calls.
        /// </summary>
        private ApiContext _apiContext;

        /// <summary>
        /// Module controller 
        /// </summary>
        public CredentialsSNMPController(ApiContext apiContext, NotificationService notificationService, IMapper mapper)
            : base(apiContext, notificationService, mapper)
        {
            _apiContext = apiContext;
        }

        [AuthorizePolice(PermissionCode.FullAccessToCredentialsSNMP)]
        public Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // Hands an empty grid view model and the optional view definition id to the base
            // GridResult.
            return GridResult(new CredentialSnmpGridVM(), viewDefinitionId);
        }

        /// <summary>
        /// Get grid data 
        /// </summary>
        [AuthorizePolice(PermissionCode.FullAccessToCredentialsSNMP)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // The current HTTP request is forwarded to the API call, and the response is converted
            // straight into a Kendo data source result.
            ApiResponse<List<CredentialSNMPDto>> clientData = await _apiContext.CredentialSNMP.GetAllAsync(this.HttpContext.Request);
            var result = clientData.ToDataSourceResult<CredentialSnmpVM>();
            return Json(result);
        }

        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
        {
            // Any one of these three permissions is enough; the action refuses only when the user
            // has none of them. The attribute's PermissionCode.None leaves this check as the only
            // gate.
            if (!User.HasPermission(PermissionCode.AccessToPreviewCredentialsSNMPList)
                && !User.HasPermission(PermissionCode.FullAccessToCredentialsSNMP)
                && !User.HasPermission(PermissionCode.AccessToPreviewNetworkDefinitionsList))
            {
                return new JsonResult(null) { StatusCode = (int)System.Net.HttpStatusCode.Forbidden };
            }
            var credential = await _apiContext.CredentialSNMP.GetAllAsync();
            // The whole list is mapped first, and Kendo then applies the request's paging, sorting
            // and filtering in memory.
            var credentialVM = mapper.Map<List<CredentialSnmpListInlineVM>>(credential);
            var result = await credentialVM.ToDataSourceResultAsync(request);

            return Json(result);
        }

        /// <summary>
        /// The partial view for creating new record
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToAddCredentialsSNMP)]
        public IActionResult Create()
        {
            // Form defaults are SNMP version 1, the standard SNMP agent port 161 and the common
            // read community "public".
            var credential = new CredentialSnmpVM()
            {
                ProtocolVersion = Pelbefen.DevicesDiscovery.Network.Discovery.SNMP.Enums.SNMPProtocolVersionEnum.SNMPVersion1,
                PortNumber = 161,
                ReadCommunity = "public"
            };
            return PartialView(credential);
        }

        /// <summary>
        /// Stores new record into the database
        /// </summary>
        [HttpPost, AuthorizePolice(PermissionCode.PossibilityToAddCredentialsSNMP)]
        public async Task<ActionResult> Create(CredentialSnmpVM credential)
        {
            if (!ModelState.IsValid)
            {
                // The form is rendered to a string and returned inside the JSON so the client can
                // replace its dialog content.
                var result = await this.RenderViewAsync("Create", credential, true);
                return Json(new { success = false, content = result });
            }

            try
            {
                CreateCredentialSNMPCommand newProjectCmd = mapper.Map<CreateCredentialSNMPCommand>(credential);
                await _apiContext.CredentialSNMP.CreateAsync(newProjectCmd);
            }
            catch (Exception ex)
            {
                // The empty key makes the API error model-wide rather than tied to a field, so it
                // shows with the form's general errors.
                ModelState.AddModelError(string.Empty, ex.Message);
                var result = await this.RenderViewAsync("Create", credential, true);
                return Json(new { success = false, content = result });
            }

            return Json(new { success = true });
        }

        /// <summary>
        /// The partial view for editing existing record
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToEditCredentialsSNMP)]
        public async Task<ActionResult> Edit(Guid id)
        {
            CredentialSNMPDto credentialDTO = await _apiContext.CredentialSNMP.GetAsync(id);
            var credentialVM = mapper.Map<CredentialSnmpVM>(credentialDTO);

            return PartialView("Edit", credentialVM);
        }

        /// <summary>
        /// Updates a record into database
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToEditCredentialsSNMP)]
        [HttpPost]
        public async Task<IActionResult> Edit(CredentialSnmpVM credential)
        {
            if (!ModelState.IsValid)
            {
                var result = await this.RenderViewAsync("Edit", credential, true);
                return Json(new { success = false, content = result });
            }

            try
            {
                // A JsonReaderException from the update call still ends in the success response.
                // Any other exception returns the re-rendered form, including the one thrown when
                // Id has no value.
                UpdateCredentialSNMPCommand updateProjectCmd = mapper.Map<UpdateCredentialSNMPCommand>(credential);
                await _apiContext.CredentialSNMP.UpdateAsync(updateProjectCmd, credential.Id.Value);
            }
            catch (JsonReaderException)
            {
                //Empty response body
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
        [AuthorizePolice(PermissionCode.PossibilityToRemoveCredentialsSNMP)]
        public async Task<IActionResult> Remove(Guid id)
        {
            ApiResponse response = await _apiContext.CredentialSNMP.RemoveAsync(id);
            // The ApiResponse is converted to a status code. Any result other than 204, including
            // other 2xx codes, produces a bare 400.
            if ((System.Net.HttpStatusCode)response != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }
    }
}
