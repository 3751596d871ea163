/*
 * Runs the web console's mailbox configuration screens: a grid listing mailboxes, partial forms
 * for each account type, create, edit and remove actions, and a test mail send. Each action calls
 * apiContext.MailboxConfigurations on the backend API, maps DTOs to view models with the injected
 * mapper, and returns partial views or JSON that the page scripts read. The Create and Edit posts
 * save first and then run a configuration test built from the same data, and that test's outcome
 * reaches the client as a notification. Stored passwords and client secrets are blanked before a
 * configuration is handed back to the browser, and OAuth redirect URLs come from GetBaseUrl.
 */
using AutoMapper;
using Flurl;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.Mailboxes;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Queries;
using Pelbefen.Web.DTO.Settings.NetworkDefinition;

namespace Pelbefen.Web.Console.Controllers;

public class MailboxConfigurationsController : BaseHorizonController
{
    private readonly IStringLocalizer<MailboxConfigurationsController> localizer;
    /// <summary>
    /// Only GetBaseUrl reads this, as the fallback source of the Kestrel HTTPS endpoint when the
    /// BaseURL entry yields no usable root.
    /// </summary>
    private readonly IConfiguration pelbefenConfiguration;

    public MailboxConfigurationsController(ApiContext apiContext,
        NotificationService notifficationService,
        IMapper mapper,
        IStringLocalizer<MailboxConfigurationsController> localizer,
        IConfiguration pelbefenConfiguration) : base(apiContext, notifficationService, mapper)
    {
        this.localizer = localizer;
        this.pelbefenConfiguration = pelbefenConfiguration;
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewMailboxConfigurationsList)]
    public async Task<IActionResult> Index(
        Guid? viewDefinitionId = null,
        string code = null,
        string clientInfo = null)
    {
        // The grid gets its rows from the All action below (action "All" on this controller);
        // hidden columns stay available in the grid's column menu without showing by default.
        var grid = new GridReport<UsernamePasswordClassicMailboxConfigurationVM>(
                new GridColumn[]
                {
                    new GridDataColumn(nameof(UsernamePasswordClassicMailboxConfigurationVM.Name)),
                    new GridDataColumn(nameof(UsernamePasswordClassicMailboxConfigurationVM.SenderEmail)),
                    new GridDataColumn(nameof(UsernamePasswordClassicMailboxConfigurationVM.OutgoingMailServer)),
                    new GridDataColumn(nameof(UsernamePasswordClassicMailboxConfigurationVM.IncomingMailServer)),
                    new GridDataColumn(nameof(UsernamePasswordClassicMailboxConfigurationVM.SenderName)),
                    new GridDataColumn(nameof(UsernamePasswordClassicMailboxConfigurationVM.OutgoingMailServerPort)).Hide(),
                    new GridDataColumn(nameof(UsernamePasswordClassicMailboxConfigurationVM.IncomingMailServerPort)).Hide(),
                    new GridDataColumn(nameof(UsernamePasswordClassicMailboxConfigurationVM.IncomingMailServerSecurity)).Hide(),
                    new GridDataColumn(nameof(UsernamePasswordClassicMailboxConfigurationVM.IncomingMailServerProtocol)).Hide(),
                    new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete).AddAction(new GridAction("Test", "test","fal fa-paper-plane")),
                },
                new AjaxGridDataSource("All", "MailboxConfigurations"),
                "GridMailboxConfigurations")
        {
            // Row clicks do nothing, so editing and testing happen only through the CRUD column's
            // Update, Delete and "Test" buttons.
            SelectRowOnClick = false,
            RowClickDetails = false
        };
        return await GridResult(grid, viewDefinitionId, null);
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewMailboxConfigurationsList)]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {

        // The current request is passed to the API client, so the data source request arrives with
        // it as sent by the grid.
        ApiResponse<List<MailboxConfigurationDto>> result = await apiContext.MailboxConfigurations.GetAllAsync(HttpContext.Request);

        // Converts the API response into the DataSourceResult shape the grid's AJAX data source
        // expects, mapping each DTO to the view model type.
        var dataSourceResult = result.ToDataSourceResult<UsernamePasswordClassicMailboxConfigurationVM>();

        return Json(dataSourceResult);
    }
    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<List<UsernamePasswordClassicMailboxConfigurationVM>> GetAll()
    {
        List<MailboxConfigurationDto> result = await apiContext.MailboxConfigurations.GetAllAsync();

        List<UsernamePasswordClassicMailboxConfigurationVM> mailboxes = mapper.Map<List<UsernamePasswordClassicMailboxConfigurationVM>>(result);
        // Both passwords are nulled on every mapped item, so this JSON-returning action never
        // sends stored mail credentials to the caller.
        foreach (UsernamePasswordClassicMailboxConfigurationVM mailbox in mailboxes)
        {
            mailbox.IncomingMailServerPassword = null;
            mailbox.OutgoingMailServerPassword = null;
        }
        return mailboxes;
    }
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<ActionResult> MailboxPartial(MailboxAccountType accountType)
    {
        // The check is done in code rather than by attribute because either of two permissions is
        // enough: the add permission or full settings access.
        if (!User.HasPermission(PermissionCode.PossibilityToAddMailboxConfigurations)
         && !User.HasPermission(PermissionCode.FullAccessToSettings))
        {
            return Forbid();
        }
        // FromAccountType returns the view model subclass for the account type, and the casts
        // below depend on it matching the switch branches.
        MailboxConfigurationVM model = MailboxConfigurationVM.FromAccountType(accountType);
        // The prefix makes the partial's inputs post as MailboxConfiguration.*, so they bind to
        // MailboxConfigurationPageVM.MailboxConfiguration on Create and Edit.
        ViewData.TemplateInfo.HtmlFieldPrefix = "MailboxConfiguration";
        switch (accountType)
        {
            case MailboxAccountType.UsernamePassword:
                return PartialView("~/Views/Partial/MailboxConfigurations/_UsernamePasswordClassicMailboxConfigurationView.cshtml", model);
            case MailboxAccountType.MicrosoftOAuth:
                var oauthConfig = ((MicrosoftOAuthClassicMailboxConfigurationVM)model).OAuthConfiguration;
                oauthConfig.RedirectUrl = await GetBaseUrl();
                return PartialView("~/Views/Partial/MailboxConfigurations/_MicrosoftOAuthClassicMailboxConfigurationView.cshtml", model);
            // Every account type other than the two above is treated as Graph; if FromAccountType
            // returns another subclass, this cast throws InvalidCastException.
            default:
                var graphConfig = ((MicrosoftGraphMailboxConfigurationVM)model).OAuthConfiguration;
                graphConfig.RedirectUrl = await GetBaseUrl();
                return PartialView("~/Views/Partial/MailboxConfigurations/_MicrosoftGraphMailboxConfigurationView.cshtml", model);

        }
    }

    [AuthorizePolice(PermissionCode.PossibilityToAddMailboxConfigurations)]
    public async Task<IActionResult> Create([FromServices] IConfiguration pelbefenConfiguration, [FromServices] IStringLocalizer<MailboxConfigurationVM> localizer)
    {
        // The same flag is set by every form action here, GET and POST, so partials re-rendered
        // after errors get the same view treatment.
        ViewBag.DisableCsp = true;
        string? baseUrl = await apiContext.Configuration.GetEntry(ConfigurationKey.BaseURL);
        string? domain = baseUrl;
        try
        {
            domain = Flurl.Url.Parse(baseUrl)?.Host;
        }
        catch { }
        if (string.IsNullOrWhiteSpace(domain))
        {
            domain = pelbefenConfiguration.GetValue<string>("Kestrel:Endpoints:Https:Url");
        }

        MailboxConfigurationPageVM configurationPage = new MailboxConfigurationPageVM();
        configurationPage.Initialize(localizer);
        return PartialView("Create", configurationPage);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToAddMailboxConfigurations)]
    public async Task<ActionResult> Create(MailboxConfigurationPageVM mailbox, [FromServices] IStringLocalizer<MailboxConfigurationVM> localizer)
    {
        mailbox.Initialize(localizer);
        ViewBag.DisableCsp = true;
        // ModelState.IsValid is false while any entry is still Unvalidated, so unvalidated entries
        // are marked Valid and only fields that actually failed validation block the post.
        foreach (string state in ModelState.Keys)
        {
            if (ModelState[state].ValidationState == Microsoft.AspNetCore.Mvc.ModelBinding.ModelValidationState.Unvalidated)
                ModelState[state].ValidationState = Microsoft.AspNetCore.Mvc.ModelBinding.ModelValidationState.Valid;
        }

        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedCreatePartial(mailbox);
        }

        try
        {
            // A mapping failure here throws into the catch below and is shown on the form like any
            // API error.
            CreateMailboxConfigurationCommand createMailboxCommand = mailbox.MailboxConfiguration.ToCreateCommand(mapper);


            // The configuration is saved before it is tested, so a failing test still leaves it
            // created; the test result only reaches the user as a notification.
            await apiContext.MailboxConfigurations.CreateAsync(createMailboxCommand);

            var cmd = new TestMailboxConfigurationCommand
            {
                MailboxConfiguration = createMailboxCommand
            };
            // This test has no Id and no recipient address, only the configuration just sent to
            // CreateAsync.
            var result = await apiContext.MailboxConfigurations.TestConfiguration(cmd);
            await NotiffyClientAsync(result);
        }
        catch (Exception e)
        {
            // The exception message becomes a form-level error, and the create partial is
            // re-rendered inside the failure JSON.
            ModelState.AddModelError("", e.Message);
            return await JsonNotSucceedCreatePartial(mailbox);
        }
        return JsonSucced();
    }

    [AuthorizePolice(PermissionCode.FullAccessToSettings)]
    public async Task<ActionResult> Edit(Guid id, [FromServices] IStringLocalizer<MailboxConfigurationVM> localizer)
    {
        ViewBag.DisableCsp = true;
        MailboxConfigurationDto existing = await apiContext.MailboxConfigurations.GetAsync(id);

        var mailboxPage = MailboxConfigurationPageVM.FromDto(existing, mapper, localizer);
        mailboxPage.MailboxConfiguration.EditMode = true;
        // The type patterns select the subclass; the OAuth cases match only when
        // OAuthConfiguration is set, so for them nothing is blanked otherwise.
        switch (mailboxPage.MailboxConfiguration)
        {
            case MicrosoftOAuthClassicMailboxConfigurationVM msclassic when msclassic.OAuthConfiguration is not null:
                // Secrets and passwords are cleared so the edit form never shows stored
                // credentials.
                msclassic.OAuthConfiguration.ClientSecret = null;
                break;
            case MicrosoftGraphMailboxConfigurationVM graph when graph.OAuthConfiguration is not null:
                graph.OAuthConfiguration.ClientSecret = null;
                break;
            case UsernamePasswordClassicMailboxConfigurationVM classic:
                classic.IncomingMailServerPassword = null;
                classic.OutgoingMailServerPassword = null;
                break;

        }

        return PartialView("Edit", mailboxPage);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.FullAccessToSettings)]
    public async Task<IActionResult> Edit(MailboxConfigurationPageVM mailbox, [FromServices] IStringLocalizer<MailboxConfigurationVM> localizer)
    {
        mailbox.Initialize(localizer);
        ViewBag.DisableCsp = true;
        foreach (string state in ModelState.Keys)
        {
            if (ModelState[state].ValidationState == Microsoft.AspNetCore.Mvc.ModelBinding.ModelValidationState.Unvalidated)
                ModelState[state].ValidationState = Microsoft.AspNetCore.Mvc.ModelBinding.ModelValidationState.Valid;
        }

        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedEditPartial(mailbox);
        }

        try
        {
            UpdateMailboxConfigurationCommand updateMailboxCommand = mailbox.MailboxConfiguration.ToUpdateCommand(mapper);
            // Id.Value throws InvalidOperationException when the posted form has no Id; the catch
            // turns that into a form error.
            await apiContext.MailboxConfigurations.UpdateAsync(updateMailboxCommand, mailbox.MailboxConfiguration.Id.Value);
            // The test sends the saved configuration's Id together with the posted values in
            // create-command form.
            var cmd = new TestMailboxConfigurationCommand
            {
                Id = mailbox.MailboxConfiguration.Id!.Value,
                MailboxConfiguration = mailbox.MailboxConfiguration.ToCreateCommand(mapper),
            };
            var result = await apiContext.MailboxConfigurations.TestConfiguration(cmd);

            await NotiffyClientAsync(result);
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            return await JsonNotSucceedEditPartial(mailbox);
        }
        return JsonSucced();
    }

    [AuthorizePolice(PermissionCode.PossibilityToRemoveMailboxConfigurations)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var responseMessage = await apiContext.MailboxConfigurations.RemoveAsync(id);
        // Only 204 No Content counts as success; any other status from the API becomes a 400 for
        // the caller.
        if (responseMessage != System.Net.HttpStatusCode.NoContent)
        {
            return BadRequest();
        }
        return NoContent();
    }

    [AuthorizePolice(PermissionCode.FullAccessToSettings)]
    public IActionResult Test(Guid? id)
    {
        // Without an id there is no configuration to test, so the request is rejected before the
        // view is built.
        if (id == null) return BadRequest();
        TestMailboxConfigurationPageVM TestModel = new TestMailboxConfigurationPageVM()
        {
            MailerConfigurationId = (Guid)id,
        };

        return PartialView(TestModel);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.FullAccessToSettings)]
    public async Task<ActionResult> Test(TestMailboxConfigurationPageVM mailbox, [FromServices] IStringLocalizer<MailboxConfigurationVM> localizer)
    {
        if (!ModelState.IsValid)
        {
            string errorView = await this.RenderViewAsync("Test", mailbox, true);
            return Json(new { success = false, view = errorView });
        }

        try
        {
            // The test uses the stored configuration loaded by id, not posted server settings; the
            // form supplies only the recipient address.
            MailboxConfigurationDto existing = await apiContext.MailboxConfigurations.GetAsync(mailbox.MailerConfigurationId);

            var mailboxVM = MailboxConfigurationPageVM.FromDto(existing, mapper, localizer);

            var command = new TestMailboxConfigurationCommand
            {
                MailboxConfiguration = mailboxVM.MailboxConfiguration.ToCreateCommand(mapper),
                RecipientMailAddress = mailbox.TestedEmail
            };

            var response = await apiContext.MailboxConfigurations.TestConfiguration(command);

            await NotiffyClientAsync(response);
            // A failed test is notified and its errors are copied into ModelState, so the
            // re-rendered view shows them next to the form.
            if (!response.IsSuccess)
            {
                ApplyModelErrors(response);
                string errorView = await this.RenderViewAsync("Test", mailbox, true);
                return Json(new { success = false, view = errorView });
            }
            // The success notice is sent only after the API reports success.
            await Notify("Ok", ResultMessageLevel.Success);
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            string errorView = await this.RenderViewAsync("Test", mailbox, true);
            return Json(new { success = false, view = errorView });
        }

        return Json(new { success = true });
    }
    private async Task<string?> GetBaseUrl()
    {
        string? baseUrl = await apiContext.Configuration.GetEntry(ConfigurationKey.BaseURL);
        string? domain = baseUrl;
        try
        {
            domain = Flurl.Url.Parse(baseUrl)?.Root;
        }
        catch { }
        if (string.IsNullOrWhiteSpace(domain))
        {
            domain = pelbefenConfiguration.GetValue<string>("Kestrel:Endpoints:Https:Url");
        }
        return domain?.Replace("*", "localhost").AppendPathSegment("/Accounts/LoginOAuthUser/");
    }
}
