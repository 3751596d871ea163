/*
 * Serves the credentials pages of the web console: a grid view, a JSON list for Kendo data
 * sources, type-specific form partials, and create, edit and remove actions. Each action calls the
 * credential API client and shapes the result for the browser. The type-specific settings object
 * (CredentialData) is handled apart from the common fields: it is rendered under its own field
 * prefix, pre-filled with callback URLs built from the base URL, and stored as a JSON string in
 * the command. Failed form posts re-render the partial view to HTML and return it in JSON so the
 * client can swap the form in place.
 */
namespace Pelbefen.Web.Console.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using AutoMapper;
    using FastReport.Web;
    using Kendo.Mvc;
    using Kendo.Mvc.Extensions;
    using Kendo.Mvc.UI;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Localization;
    using Flurl;
    using Newtonsoft.Json;
    using Pelbefen.Shared;
    using Pelbefen.Web.ApiClient;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Models.Helpers;
    using Pelbefen.Web.Console.Models.Settings;
    using Pelbefen.Web.Console.Models.Settings.CredentialDatas;
    using Pelbefen.Web.Console.Models.Settings.Credentials;
    using Pelbefen.Web.Console.Services;
    using Microsoft.AspNetCore.Http;
    using Pelbefen.Web.DTO.Settings.Credentials.Commands;

    /// <summary>
    /// Uses the apiContext and mapper members that it hands to the base constructor, along with the
    /// three fields below.
    /// </summary>
    public class CredentialsController : BaseHorizonController
    {
        #region Fields

        /// <summary>
        /// Reads, creates, updates and removes credentials on the API.
        /// </summary>
        private readonly CredentialClient credentialClient;
        /// <summary>
        /// Passed to InitializeSelectLists so dropdown entries are localized each time a form is
        /// built or rebuilt.
        /// </summary>
        private readonly IStringLocalizer<CredentialVM> credentialLocalizer;
        /// <summary>
        /// Application configuration, read only as the fallback source of the base URL.
        /// </summary>
        private readonly IConfiguration pelbefenConfiguration;
        #endregion

        #region Constructors

        public CredentialsController(CredentialClient credentialClient,
            ApiContext apiContext,
            NotificationService notificationService,
            IStringLocalizer<CredentialVM> credentialLocalizer,
            IMapper mapper,
            IConfiguration pelbefenConfiguration)
            : base(apiContext, notificationService, mapper)
        {
            // Assign variables
            this.credentialClient = credentialClient;
            this.credentialLocalizer = credentialLocalizer;
            // Only the configuration is null-checked here; the other dependencies are stored as
            // given.
            this.pelbefenConfiguration = pelbefenConfiguration ?? throw new ArgumentNullException(nameof(pelbefenConfiguration));
        }

        #endregion

        #region Actions

        #region Credentials

        [AuthorizePolice(PermissionCode.AccessToPreviewCredentialsList)]
        public Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // Starts from an empty grid model; the optional view definition id is passed on to
            // GridResult.
            return this.GridResult<CredentialsGridVM>(new CredentialsGridVM(), viewDefinitionId: viewDefinitionId);
        }

        /// <summary>
        /// Checks permissions inside the action: the request is forbidden unless the user holds at
        /// least one of the preview permissions listed in the condition.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, CredentialType? credentialType = null)
        {
            // If user doesn't have permission to view certificates, deny access
            if (!User.HasPermission(PermissionCode.AccessToPreviewCIList) && !User.HasPermission(PermissionCode.AccessToPreviewAccessAndPermissionList)
                                                                                  && !User.HasPermission(PermissionCode.AccessToPreviewWarehouseInventoryList) && !User.HasPermission(PermissionCode.AccessToPreviewWarehouseInventoryList) && !User.HasPermission(PermissionCode.AccessToPreviewWarehouseInventoryList) && !User.HasPermission(PermissionCode.AccessToPreviewWarehouseInventoryList))
            {
                return Forbid();
            }

            // The optional type filter is passed straight to the client.
            var dto = await this.credentialClient.GetAllOfTypeAsync(credentialType);

            var model = this.mapper.Map<List<CredentialVM>>(dto);
            // CredentialData is set to null on every item so that no type-specific settings reach
            // the grid JSON; only the common fields are sent.
            foreach (var c in model)
            {
                c.CredentialData = null;
            }
            // ToDataSourceResult applies the Kendo request's paging, sorting and filtering to the
            // list already held in memory.
            return this.Json(model.ToDataSourceResult(request));
        }

        [MarkedAsSecured("To specific")]
        public async Task<IActionResult> CredentialDataPartial(CredentialType credentialType)
        {
            // With this prefix the inputs are named like CredentialData.Field, so on post they
            // bind into CredentialVM.CredentialData.
            this.ViewData.TemplateInfo.HtmlFieldPrefix = nameof(CredentialVM.CredentialData);
            try
            {
                var model = CredentialDataVM.FromType(credentialType);
                string? baseUrl;

                // Base URL order: the stored BaseURL entry first, then the Kestrel HTTPS endpoint
                // from configuration when that entry is null or whitespace.
                baseUrl = await apiContext.Configuration.GetEntry(ConfigurationKey.BaseURL);
                if (string.IsNullOrWhiteSpace(baseUrl))
                {
                    baseUrl = pelbefenConfiguration.GetValue<string>("Kestrel:Endpoints:Https:Url");
                }

                // If this is a Google Chat credential, set the redirect URL
                if (model is GoogleChatCredentialDataVM googleChatCredentialData)
                {
                    googleChatCredentialData.RedirectUrl = baseUrl
                        .AppendPathSegments("Accounts", "LoginGoogleRedirect");
                }
                // If this is a Microsoft Teams credential, set the redirect URL
                if (model is MicrosoftTeamsCredentialDataVM msTeamsCredentialData)
                {
                    msTeamsCredentialData.RedirectUrl = baseUrl
                        .AppendPathSegments("Accounts", "LoginOAuthUser");
                }
                // For SAML, the issuer and the allowed audience are the same LoginSaml URL, and
                // the assertion consumer URL is the Acs path on the same base.
                if (model is SamlCredentialDataVM samlCredentialData)
                {

                    var redirectUrl = baseUrl.AppendPathSegments("Accounts", "LoginSaml");
                    //Issuer = https://<domain>/Accounts/LoginSaml
                    samlCredentialData.Issuer = redirectUrl;

                    // AllowedAudienceUris: https://<domain>/Accounts/LoginSaml
                    // <AudienceRestriction>
                    //  <Audience>https://<domain>/Accounts/LoginSaml</Audience>
                    //</AudienceRestriction>
                    samlCredentialData.AllowedAudienceUris = baseUrl.AppendPathSegments("Accounts", "LoginSaml");

                    // SingleSignOnDestination
                    // https://login.microsoftonline.com/00000000-0000-0000-0000-000000000000/saml2
                    samlCredentialData.SingleSignOnDestination = "https://login.microsoftonline.com/00000000-0000-0000-0000-000000000000/saml2";

                    //AssertionConsumerServiceUrl
                    //https://<domain>/Accounts/Acs
                    samlCredentialData.AssertionConsumerServiceUrl = baseUrl.AppendPathSegments("Accounts", "Acs"); ;

                }

                // The view path comes from the enum name, so each CredentialType value needs a
                // matching {Type}DefinitionView.cshtml partial.
                return this.PartialView($"~/Views/Partial/Credentials/{credentialType}DefinitionView.cshtml", model);
            }
            catch (ArgumentException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds a blank form for the requested type, with redirect URLs already filled in for the
        /// two OAuth-style types.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToAddCredentials)]
        public async Task<IActionResult> Create(CredentialType? credentialType = null)
        {
            string? baseUrl;

            baseUrl = await apiContext.Configuration.GetEntry(ConfigurationKey.BaseURL);

            if (string.IsNullOrWhiteSpace(baseUrl))
            {
                baseUrl = pelbefenConfiguration.GetValue<string>("Kestrel:Endpoints:Https:Url");
                baseUrl = baseUrl?.Replace("*", "localhost");
            }

            // With no type given, the enum's default (zero) value is used.
            var model = CredentialVM.FromType(credentialType ?? default);
            model.InitializeSelectLists(this.credentialLocalizer);

            // If this is a Google Chat credential, set the redirect URL
            if (model.CredentialData is GoogleChatCredentialDataVM googleChatCredentialData)
            {
                googleChatCredentialData.RedirectUrl = baseUrl
                    .AppendPathSegments("Accounts", "LoginGoogleRedirect");
            }
            // If this is a Microsoft Teams credential, set the redirect URL
            if (model.CredentialData is MicrosoftTeamsCredentialDataVM msTeamsCredentialData)
            {
                msTeamsCredentialData.RedirectUrl = baseUrl
                    .AppendPathSegments("Accounts", "LoginOAuthUser");
            }

            return this.PartialView(nameof(this.Create), model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddCredentials)]
        public async Task<ActionResult> Create(CredentialVM credential)
        {
            // Select lists are not posted back, so they are rebuilt before any re-render of the
            // form.
            credential.InitializeSelectLists(this.credentialLocalizer);
            if (this.ModelState.IsValid is false)
            {
                // The form is rendered to an HTML string with its validation messages and returned
                // in JSON with a failure flag.
                var html = await this.RenderViewAsync(nameof(this.Create), credential, true);
                return this.Json(new { sucess = false, html = html });
            }

            Guid? CredentialID = default;
            try
            {
                // Handle SAML certificate file upload
                if (credential.CredentialData is SamlCredentialDataVM samlCredentialData)
                {
                    // Uploads the SAML signature certificate, recording the current user's id from
                    // their claims.
                    var response = await apiContext.FileResources.UploadFile(
                        samlCredentialData.SignatureValidationCertificateFile!,
                        null,
                        this.User.GetDralaDexId()!.Value);
                    // A non-empty file id on the posted model means a certificate was stored
                    // before; after a successful upload that old file is deleted, and a failed
                    // delete does not stop the create.
                    if (response.IsSuccess
                        && string.IsNullOrWhiteSpace(samlCredentialData.SignatureValidationCertificateFileId) is false)
                    {
                        try
                        {
                            // Remove old file
                            await apiContext.FileResources.RemoveFile(Guid.Parse(samlCredentialData.SignatureValidationCertificateFileId));
                        }
                        catch { /* Ignore errors if removal fails */ }
                    }
                    // Set the file ID in the credential data
                    samlCredentialData.SignatureValidationCertificateFileId = response.Content.Id.ToString();
                }

                // The mapper fills the common fields; Data then holds the type-specific object as
                // a JSON string.
                var cmd = this.mapper.Map<CreateCredentialCommand>(credential);
                cmd.Data = JsonConvert.SerializeObject(credential.CredentialData);
                var result = await this.credentialClient.CreateAsync(cmd);

                // The new id is null when the response or its content is null.
                CredentialID = result?.Content?.Id;


            }
            catch (Exception ex)
            {
                // Any exception's message becomes a form-level error, and the form is returned the
                // same way as for invalid input.
                this.ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync(nameof(this.Create), credential, true);
                return this.Json(new { sucess = false, html = html });
            }

            // On success the client gets the new credential id, or null.
            return this.Json(new { success = true, data = CredentialID });
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditCredentials)]
        public async Task<ActionResult> Edit(Guid id)
        {
            var dto = await this.credentialClient.GetAsync(id);
            // The DTO is turned into a view model whose CredentialData matches the stored type.
            var model = CredentialVM.FromDto(dto);
            model.InitializeSelectLists(this.credentialLocalizer);

            // Clear sensitive data for security
            if (model.CredentialData is GoogleChatCredentialDataVM googleChatCredentialData)
            {
                // Stored secrets are not sent back to the browser; EditMode tells the view the
                // credential already exists.
                googleChatCredentialData.ClientSecret = null; // Clear for security
                googleChatCredentialData.EditMode = true; // Indicate edit mode
            }
            if (model.CredentialData is MicrosoftTeamsCredentialDataVM msTeamsCredentialData)
            {
                msTeamsCredentialData.ClientSecret = null; // Clear for security
                msTeamsCredentialData.EditMode = true; // Indicate edit mode
            }
            if (model.CredentialData is SamlCredentialDataVM samlCredentialData)
            {
                // For a valid certificate file id, the file metadata is loaded so the form can
                // show its name and size; size falls back to 0 without metadata.
                if (samlCredentialData.SignatureValidationCertificateFileId is not null
                    && Guid.TryParse(samlCredentialData.SignatureValidationCertificateFileId, out var certId))
                {
                    var fileMeta = await apiContext.FileResources.GetAsync(certId);
                    samlCredentialData.SignatureValidationCertificateFileName = fileMeta?.GetFileName();
                    samlCredentialData.SignatureValidationCertificateFileSize = fileMeta?.GetFileSize() ?? 0;
                }
            }

            return this.PartialView(nameof(this.Edit), model);
        }

        [HttpPost]

        [AuthorizePolice(PermissionCode.PossibilityToEditCredentials)]
        public async Task<IActionResult> Edit(CredentialVM credential)
        {
            credential.InitializeSelectLists(this.credentialLocalizer);
            if (this.ModelState.IsValid is false)
            {
                var html = await this.RenderViewAsync(nameof(this.Edit), credential, true);
                return this.Json(new { sucess = false, html = html });
            }

            try
            {
                // Handle SAML certificate file upload
                if (credential.CredentialData is SamlCredentialDataVM samlCredentialData)
                {
                    // A certificate is uploaded only when a new file was chosen; otherwise the
                    // posted file id is kept unchanged.
                    if (samlCredentialData.SignatureValidationCertificateFile is not null)
                    {
                        var response = await apiContext.FileResources.UploadFile(
                            samlCredentialData.SignatureValidationCertificateFile,
                            null,
                            this.User.GetDralaDexId()!.Value);
                        if (response.IsSuccess
                            && string.IsNullOrWhiteSpace(samlCredentialData.SignatureValidationCertificateFileId) is false)
                        {
                            try
                            {
                                // Remove old file
                                await apiContext.FileResources.RemoveFile(Guid.Parse(samlCredentialData.SignatureValidationCertificateFileId));
                            }
                            catch { /* Ignore errors if removal fails */ }
                        }
                        // Set the file ID in the credential data
                        samlCredentialData.SignatureValidationCertificateFileId = response.Content.Id.ToString();
                    }
                }

                var cmd = this.mapper.Map<UpdateCredentialCommand>(credential);
                cmd.Data = JsonConvert.SerializeObject(credential.CredentialData);
                // Id must be set: Nullable.Value throws InvalidOperationException when it is null,
                // which the catch below turns into a form error.
                await this.credentialClient.UpdateAsync(
                    cmd, credential.Id!.Value);


                // On success the client gets back the edited credential's id.
                return this.Json(new { success = true, data = credential.Id.Value });
            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync(nameof(this.Edit), credential, true);
                return this.Json(new { sucess = false, html = html });
            }
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveCredentials)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await this.credentialClient.RemoveAsync(id);

            // Only a 204 from the API counts as success; any other status becomes a 400 with no
            // body.
            if (response != System.Net.HttpStatusCode.NoContent)
            {
                return this.BadRequest();
            }

            return this.NoContent();
        }
        #endregion

        #endregion
    }
}
