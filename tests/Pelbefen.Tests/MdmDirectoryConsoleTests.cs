/*
 * Exercises the console's mobile device management and directory synchronization end to end on one
 * shared fixture. Some tests call controller actions through console.CallAsync, others post forms
 * and read grids over HTTP as a signed-in admin, and several build business services on a tenant
 * context in place of a device, a scheduler or a background pass. Directory tests start
 * LdapServer, a private slapd seeded with a unit, two persons and a computer and optionally
 * extended by GroupsLdif, and CreateGroupSynchronizationAsync sets up a controller, an
 * organization and a configuration. FormFields rebuilds what a form would post. The database
 * persists across tests, so records are found by unique names.
 */
extern alias WebConsole;

using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Kendo.Mvc.UI;
using FirebaseAdmin.Messaging;
using Pelbefen.BusinessLogic.Tools.Firebase;
using Xunit;
using PoliciesController = WebConsole::Pelbefen.Web.Console.Controllers.MobileDevicePoliciesController;
using ProfilesController = WebConsole::Pelbefen.Web.Console.Controllers.MobileDeviceProfilesController;
using TasksController = WebConsole::Pelbefen.Web.Console.Controllers.MobileDeviceTasksController;
using ConfigurationController = WebConsole::Pelbefen.Web.Console.Controllers.MobileDeviceConfigurationController;
using AgentsController = WebConsole::Pelbefen.Web.Console.Controllers.MobileAgentsController;
using BackupsController = WebConsole::Pelbefen.Web.Console.Controllers.MobileDeviceBackupsController;
using KioskVM = WebConsole::Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles.KioskProfileParamsVM;
using WorkFilesVM = WebConsole::Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles.WorkFileProfileParamsVM;
using ProfileVM = WebConsole::Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles.MobileDeviceProfileVM;
using SelectProfileVM = WebConsole::Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles.SelectMobileDeviceProfileVM;
using PolicyRowVM = WebConsole::Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies.MobileDevicePolicyVM;
using SelectPolicyVM = WebConsole::Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies.SelectMobileDevicePolicyVM;
using TaskVM = WebConsole::Pelbefen.Web.Console.Models.AgentInventory.MobileAgentTasks.MobileAgentTaskVM;
using AgentConfigurationVM = WebConsole::Pelbefen.Web.Console.Models.AgentInventory.MobileAgent.MobileAgentConfigurationVM;
using PolicyVM = WebConsole::Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies.MobileDevicePolicyParamsVM;
using SharedResource = WebConsole::Pelbefen.Web.Console.Models.SharedResource;
using static Pelbefen.Tests.UsersAccessConsoleTests;

namespace Pelbefen.Tests;

/// <summary>Mobile device management (job 17, behind the licence check) and directory services (job 19) through the console.</summary>
[Collection("Web programs")]
public class MdmDirectoryConsoleTests
{
    /// <summary>
    /// The fixture is shared by the "Web programs" collection, and its database keeps what earlier
    /// tests stored, which is why every test names its records uniquely and looks them up by those
    /// names.
    /// </summary>
    private readonly WebConsoleFixture console;

    /// <summary>
    /// xUnit hands in the collection's fixture instance; nothing else is prepared per test.
    /// </summary>
    public MdmDirectoryConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task MdmScreens_WithoutALicence_AreRefusedToTheAdmin()
    {
        // The admin is signed in, but with no licence each MDM screen answers with a 302 to the
        // access-denied page; asserting the 302 itself means the redirect is not followed.
        using var admin = await console.CreateSignedInBrowserAsync();
        foreach (var screen in new[] { "/MobileAgents", "/MobileDeviceConfiguration", "/MobileDeviceManagement", "/MobileDevicePolicies" })
        {
            var response = await admin.GetAsync(screen);
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            // The null-forgiving Location relies on the Redirect status asserted just above, whose
            // response carries the header.
            Assert.Contains("/Accounts/AccessDenied", response.Headers.Location!.OriginalString);
        }
    }

    [Fact]
    public async Task MobileDevicePolicyDialogs_BehindTheLicenceCheck_OpenWithTheirModels()
    {
        // Create() is synchronous, so it is wrapped in Task.FromResult to fit CallAsync; the fresh
        // model must already carry a non-null PasswordPolicyParams.
        var form = Assert.IsType<PartialViewResult>(await console.CallAsync<PoliciesController, IActionResult>(c => Task.FromResult(c.Create())));
        Assert.NotNull(Assert.IsType<PolicyVM>(form.Model).PasswordPolicyParams);
        // SelectPolicyType only has to produce a partial view; its model is not inspected.
        Assert.IsType<PartialViewResult>(await console.CallAsync<PoliciesController, IActionResult>(c => Task.FromResult(c.SelectPolicyType())));
    }

    [Fact]
    public async Task MobileDeviceProfiles_KioskAndWorkFiles_AreCreatedEditedAssignedAndRemoved_BehindTheLicenceCheck()
    {
        // Create(2) returns the form model for that profile type, and the cast to KioskVM would
        // throw if that type used another model; Create(4) below is cast to WorkFilesVM the same
        // way.
        var kiosk = (KioskVM)Assert.IsType<PartialViewResult>(await console.CallAsync<ProfilesController, IActionResult>(c => Task.FromResult(c.Create(2)))).Model!;
        kiosk.Name = "KL kiosk";
        kiosk.ExitPassword = "4321";
        // Success reads the JSON 'success' flag, so a refused save shows up here as false rather
        // than as an exception.
        Assert.True(Success(await console.CallAsync<ProfilesController, IActionResult>(c => c.Create(kiosk))));
        var files = (WorkFilesVM)Assert.IsType<PartialViewResult>(await console.CallAsync<ProfilesController, IActionResult>(c => Task.FromResult(c.Create(4)))).Model!;
        files.Name = "KL work files";
        // FileResourceIds and FileResourceNames are parallel lists, one random id paired with one
        // name, which is the single work file the later Edit reads back.
        files.FileUpload.FileResourceIds = [Guid.NewGuid()];
        files.FileUpload.FileResourceNames = ["handbook.pdf"];
        Assert.True(Success(await console.CallAsync<ProfilesController, IActionResult>(c => c.Create(files))));

        // Profiles are picked by the names given above because the shared database may hold
        // others; Single also fails if a name occurs twice.
        var profiles = await Rows<ProfileVM>(await console.CallAsync<ProfilesController, JsonResult>(c => c.All(new DataSourceRequest())));
        var kioskId = profiles.Single(x => x.Name == "KL kiosk").Id!.Value;
        var filesId = profiles.Single(x => x.Name == "KL work files").Id!.Value;

        // Edit loads the stored kiosk into a fresh model, so the exit password comparing equal
        // shows it was saved.
        var edit = (KioskVM)Assert.IsType<PartialViewResult>(await console.CallAsync<ProfilesController, IActionResult>(c => c.Edit(kioskId))).Model!;
        Assert.Equal("4321", edit.ExitPassword);
        edit.OrganizationBarText = "Front desk";
        Assert.True(Success(await console.CallAsync<ProfilesController, IActionResult>(c => c.Edit(edit))));
        // A second Edit call reloads the profile, so the bar text is read from storage and not
        // from the edited model object.
        Assert.Equal("Front desk", ((KioskVM)((PartialViewResult)await console.CallAsync<ProfilesController, IActionResult>(c => c.Edit(kioskId))).Model!).OrganizationBarText);
        var storedFiles = (WorkFilesVM)((PartialViewResult)await console.CallAsync<ProfilesController, IActionResult>(c => c.Edit(filesId))).Model!;
        Assert.Equal("handbook.pdf", Assert.Single(storedFiles.WorkFileList).Name);

        var agent = await AddAndroidAgentAsync("KL profile phone");
        // Assigning takes a list of agents and one profile id; AllForAgent then lists exactly that
        // profile, so the kiosk profile is not linked to this new agent.
        Assert.True(Success(await console.CallAsync<ProfilesController, IActionResult>(c => c.AssignToAgent(new SelectProfileVM { AgentIds = [agent], MobileDeviceProfileId = filesId }))));
        var assigned = await Rows<ProfileVM>(await console.CallAsync<ProfilesController, JsonResult>(c => c.AllForAgent(new DataSourceRequest(), agent)));
        Assert.Equal(filesId, Assert.Single(assigned).Id);

        // Remove answers 204 No Content, and the full list read afterwards no longer holds the
        // kiosk id.
        Assert.IsType<NoContentResult>(await console.CallAsync<ProfilesController, IActionResult>(c => c.Remove(kioskId)));
        Assert.DoesNotContain(await Rows<ProfileVM>(await console.CallAsync<ProfilesController, JsonResult>(c => c.All(new DataSourceRequest()))), x => x.Id == kioskId);
    }

    [Fact]
    public async Task MobileDeviceTasks_ANotificationAndAPolicy_ReachTheDeviceThroughFirebase_BehindTheLicenceCheck()
    {
        // The FCM token given here is the address the push must carry; the outbox check at the end
        // looks for it.
        var agent = await AddAndroidAgentAsync("KL task phone", "fcm-token-kl");
        var policy = (PolicyVM)Assert.IsType<PartialViewResult>(await console.CallAsync<PoliciesController, IActionResult>(c => Task.FromResult(c.Create()))).Model!;
        policy.Name = "KL policy";
        Assert.True(Success(await console.CallAsync<PoliciesController, IActionResult>(c => c.Create(policy))));
        // The grid row is found by name to learn the id the database gave the new policy.
        var policyId = (await Rows<PolicyRowVM>(await console.CallAsync<PoliciesController, JsonResult>(c => c.All(new DataSourceRequest())))).Single(x => x.Name == "KL policy").Id!.Value;
        Assert.True(Success(await console.CallAsync<PoliciesController, IActionResult>(c => c.AssignToAgent(new SelectPolicyVM { AgentIds = [agent], MobileDevicePolicyId = policyId }))));
        // This agent is new, so its policy list holds only the policy just assigned.
        Assert.Equal(policyId, Assert.Single(await Rows<PolicyRowVM>(await console.CallAsync<PoliciesController, JsonResult>(c => c.AllForAgent(new DataSourceRequest(), agent)))).Id);

        var notification = new WebConsole::Pelbefen.Web.Console.Models.AgentInventory.MobileAgentTasks.AndroidSendNotificationActionParamsVM { AgentIds = [agent], Title = "Hello", Message = "Please update" };
        // The action's own result is not checked; its effect is read from the task list and the
        // messaging outbox.
        await console.CallAsync<TasksController, IActionResult>(c => c.AndroidAndroidSendNotificationAction(notification));
        var tasks = await Rows<TaskVM>(await console.CallAsync<TasksController, JsonResult>(c => c.All(new DataSourceRequest(), agent)));
        // The notification is stored as a task of type 5 whose serialized Parameters text contains
        // the message.
        Assert.Contains(tasks, x => x.TaskType == 5 && x.Parameters.Contains("Please update"));
        // GetMessaging for the ServiceDeskApp project exposes an Outbox; a message addressed to
        // this agent's token shows the task was pushed through Firebase.
        Assert.Contains(FirebaseMessaging.GetMessaging(FirebaseInitializer.ProjectServiceDeskApp).Outbox, x => x.Token == "fcm-token-kl");
    }

    [Fact]
    public async Task MobileDevicePolicy_IsEditedThroughItsForm_AndRemoved_BehindTheLicenceCheck()
    {
        var policy = (PolicyVM)Assert.IsType<PartialViewResult>(await console.CallAsync<PoliciesController, IActionResult>(c => Task.FromResult(c.Create()))).Model!;
        policy.Name = "KL edited policy";
        Assert.True(Success(await console.CallAsync<PoliciesController, IActionResult>(c => c.Create(policy))));
        var id = (await Rows<PolicyRowVM>(await console.CallAsync<PoliciesController, JsonResult>(c => c.All(new DataSourceRequest())))).Single(x => x.Name == "KL edited policy").Id!.Value;
        // The edit form carries the policy's id back in its hidden field.
        var edit = (PolicyVM)Assert.IsType<PartialViewResult>(await console.CallAsync<PoliciesController, IActionResult>(c => c.Edit(id))).Model!;
        Assert.Equal(id, edit.Id);
        edit.Description = "Front desk phones";
        // The whole reloaded model is posted back with only the description changed, so every
        // other value makes the round trip through the form model.
        Assert.True(Success(await console.CallAsync<PoliciesController, IActionResult>(c => c.Edit(edit))));
        // The description is read from the grid row with the same id, which shows the edit updated
        // the record instead of creating another.
        Assert.Equal("Front desk phones", (await Rows<PolicyRowVM>(await console.CallAsync<PoliciesController, JsonResult>(c => c.All(new DataSourceRequest())))).Single(x => x.Id == id).Description);
        Assert.IsType<NoContentResult>(await console.CallAsync<PoliciesController, IActionResult>(c => c.Remove(id)));
        Assert.DoesNotContain(await Rows<PolicyRowVM>(await console.CallAsync<PoliciesController, JsonResult>(c => c.All(new DataSourceRequest()))), x => x.Id == id);
    }

    [Fact]
    public async Task MobileDeviceConnectivity_ReadsFalseUntilTheDeviceReportsIt_ThenItsStates_BehindTheLicenceCheck()
    {
        var agent = await AddAndroidAgentAsync("KL connectivity phone");
        // State calls GetConnectivityState for this agent and a connectivity type, serializes the
        // JsonResult's Value and reads its Data property as a bool. Before the device reports
        // anything, type 1 reads false.
        async Task<bool> State(int type) => JsonSerializer.SerializeToElement(((JsonResult)await console.CallAsync<AgentsController, IActionResult>(c => c.GetConnectivityState(agent, type))).Value).GetProperty("Data").GetBoolean();
        Assert.False(await State(1));
        // A scope and a tenant context are opened by hand so the connectivity report is stored
        // through AndroidAgentCommunicationService itself rather than through the console; the
        // usings dispose both before the state is read again.
        using (var scope = console.Api.Services.CreateScope())
        using (var context = scope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync()))
        {
            await new Pelbefen.BusinessLogic.Services.AgentsInventory.AndroidAgentCommunicationService(context, scope.ServiceProvider, scope.ServiceProvider.GetRequiredService<AutoMapper.IMapper>())
                .UpdateConnectivity(new() { AgentId = agent, IsBluetoothEnabled = true, IsWiFiEnabled = false });
        }
        // After the report (Bluetooth on, Wi-Fi off), type 1 reads true while type 0 stays false.
        Assert.True(await State(1));
        Assert.False(await State(0));
    }

    [Fact]
    public async Task MobileDeviceTasks_ABlockRequestIsQueuedForTheDevice_AndOnlyANewTaskCanBeCancelled_BehindTheLicenceCheck()
    {
        // A token of its own lets the outbox check below tell this push apart from the earlier
        // test's.
        var agent = await AddAndroidAgentAsync("KL blocked phone", "fcm-token-kl-block");
        var block = new WebConsole::Pelbefen.Web.Console.Models.AgentInventory.MobileAgentTasks.AndroidDeviceBlockActionParamsVM { AgentIds = [agent], MainScreenMessage = "Return to the front desk" };
        await console.CallAsync<TasksController, IActionResult>(c => c.AndroidBlockDeviceAction(block));
        // Assert.Single shows the block request made exactly one task for this agent, and returns
        // it for the cancel calls below.
        var task = Assert.Single(await Rows<TaskVM>(await console.CallAsync<TasksController, JsonResult>(c => c.All(new DataSourceRequest(), agent))));
        Assert.Contains("Return to the front desk", task.Parameters);
        Assert.Contains(FirebaseMessaging.GetMessaging(FirebaseInitializer.ProjectServiceDeskApp).Outbox, x => x.Token == "fcm-token-kl-block");

        // Cancelled reads the 'success' flag of CancelTask's JSON reply.
        bool Cancelled(IActionResult result) => JsonSerializer.SerializeToElement(((JsonResult)result).Value).GetProperty("success").GetBoolean();
        // The first cancel succeeds while the task is still new, and the stored status becomes
        // CancelledByTheAdministrator.
        Assert.True(Cancelled(await console.CallAsync<TasksController, IActionResult>(c => c.CancelTask(task.Id!.Value))));
        Assert.Equal((int)Pelbefen.Shared.AgentsInventory.MobileDeviceTaskStatus.CancelledByTheAdministrator, Assert.Single(await Rows<TaskVM>(await console.CallAsync<TasksController, JsonResult>(c => c.All(new DataSourceRequest(), agent)))).Status);
        // Cancelling the same task a second time fails, since it is no longer new.
        Assert.False(Cancelled(await console.CallAsync<TasksController, IActionResult>(c => c.CancelTask(task.Id!.Value))));
    }

    [Fact]
    public async Task MobileDeviceBackups_SentByADevice_AreListedForIt_AndItsDetailsOpen_BehindTheLicenceCheck()
    {
        var agent = await AddAndroidAgentAsync("KL backup phone");
        using (var scope = console.Api.Services.CreateScope())
        using (var context = scope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync()))
        {
            // The device has reported its model and vendor, and uploaded its backup file first.
            var device = (await context.AgentRepository.GetAsync(agent)).Data.First();
            device.Model = "KL Pixel 8";
            device.Vendor = "KL Google";
            await context.AgentRepository.EditAsync(device);
            // The file resource gets its id before it is added, so the backup below can name it;
            // it holds the UTF-8 bytes of "contacts" as a vCard file.
            var file = new Pelbefen.Domain.Entities.FileResource(System.Text.Encoding.UTF8.GetBytes("contacts"), "text/plain", "contacts.vcf") { Id = Guid.NewGuid(), CreatedDate = DateTime.UtcNow };
            await context.FileResourceRepository.AddAsync(file);
            // Committing here saves both the edited agent and the file before the service reads
            // the agent or references the file.
            await context.CommitAsync();
            // BackupType 0 and the current time describe one backup whose file is the resource
            // just stored.
            await new Pelbefen.BusinessLogic.Services.AgentsInventory.AndroidAgentCommunicationService(context, scope.ServiceProvider, scope.ServiceProvider.GetRequiredService<AutoMapper.IMapper>())
                .AddBackup(new() { AgentId = agent, BackupType = 0, BackupDate = DateTime.UtcNow, FileData = new() { FileId = file.Id } });
        }

        // The backups grid posts its paging as a form.
        var backups = await Rows<JsonElement>(await console.CallAsync<BackupsController, JsonResult>(c =>
        {
            // Page 1 with size 10 leaves room for the single backup expected; the form is set on
            // the controller before the action runs.
            c.Request.Form = new Microsoft.AspNetCore.Http.FormCollection(new() { ["page"] = "1", ["pageSize"] = "10" });
            // The list is asked for this agent, with the two remaining filters left null.
            return c.AllForBackupTypeAndAgent(new DataSourceRequest(), agent, null, null!);
        }));
        Assert.Single(backups);
        // The device's details page renders to HTML holding its name, model and vendor.
        var details = await console.CallAsync<AgentsController, string>(async c =>
        {
            // Details returns a ViewResult without rendering it; executing it below produces the
            // HTML.
            var result = Assert.IsType<ViewResult>(await c.Details(agent));
            using var body = new MemoryStream();
            // The response body is swapped for a memory stream so the rendered view is captured
            // instead of sent.
            c.HttpContext.Response.Body = body;
            // A ViewResult with no view name finds its view through the 'action' route value,
            // which a direct controller call leaves unset.
            c.RouteData.Values["action"] = "Details";
            await result.ExecuteResultAsync(c.ControllerContext);
            // The stream is read before the using disposes it at the end of the lambda.
            return System.Text.Encoding.UTF8.GetString(body.ToArray());
        });
        // The name, model and vendor found in the HTML come from the agent record edited above.
        Assert.Contains("KL backup phone", details);
        Assert.Contains("KL Pixel 8", details);
        Assert.Contains("KL Google", details);
    }

    [Fact]
    public async Task MobileDeviceDetails_ItsTasksAndNotificationsLists_ReadAtTheAddressesThePageNames_AnswerTheDevicesTaskAndNotification_BehindTheLicenceCheck()
    {
        var agent = await AddAndroidAgentAsync("KL listed phone", "fcm-token-kl-listed");
        var block = new WebConsole::Pelbefen.Web.Console.Models.AgentInventory.MobileAgentTasks.AndroidDeviceBlockActionParamsVM { AgentIds = [agent], MainScreenMessage = "KL listed block" };
        await console.CallAsync<TasksController, IActionResult>(c => c.AndroidBlockDeviceAction(block));
        // A notification is stored through the communication service, with its date given in Unix
        // seconds.
        using (var scope = console.Api.Services.CreateScope())
        using (var context = scope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync()))
            await new Pelbefen.BusinessLogic.Services.AgentsInventory.AndroidAgentCommunicationService(context, scope.ServiceProvider, scope.ServiceProvider.GetRequiredService<AutoMapper.IMapper>())
                .AddNotification(new() { AgentId = agent, NotificationType = Pelbefen.BusinessLogic.Services.AgentsInventory.MobileAgentNotificationType.NFCEnabled, NotificationDate = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
        // The details page is rendered the same way as in the backups test, so the list addresses
        // embedded in it can be read.
        var details = await console.CallAsync<AgentsController, string>(async c =>
        {
            var result = Assert.IsType<ViewResult>(await c.Details(agent));
            using var body = new MemoryStream();
            c.HttpContext.Response.Body = body;
            c.RouteData.Values["action"] = "Details";
            await result.ExecuteResultAsync(c.ControllerContext);
            return System.Text.Encoding.UTF8.GetString(body.ToArray());
        });

        // Each list read at the address the page names: the action's parameters take the query values given under their names.
        async Task<List<JsonElement>> ListAsync<TController>(string address) where TController : Controller
        {
            // The HTML is decoded first so an encoded '&amp;' between query parameters becomes
            // '&'; the match is the address, a '?', and everything up to the attribute's closing
            // quote.
            var url = Regex.Match(WebUtility.HtmlDecode(details), Regex.Escape(address) + "\\?[^\"]*").Value;
            // An empty match means the page does not name this list address; the address itself
            // becomes the failure message.
            Assert.True(url.Length > 0, address);
            // The text after '?' is split into name/value pairs.
            var query = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(url.Split('?')[1]);
            // The action name is the third segment: '/MobileDeviceTasks/All' splits into '',
            // 'MobileDeviceTasks' and 'All'.
            var action = typeof(TController).GetMethod(address.Split('/')[2])!;
            // Each parameter gets a new DataSourceRequest if it has that type; otherwise the query
            // value under its name, converted by its type's TypeConverter (a Guid parameter from
            // its text, for instance); a parameter the query does not name gets null.
            var arguments = action.GetParameters().Select(p => p.ParameterType == typeof(DataSourceRequest) ? new DataSourceRequest()
                : query.TryGetValue(p.Name!, out var value) ? System.ComponentModel.TypeDescriptor.GetConverter(p.ParameterType).ConvertFromInvariantString(value!) : null).ToArray();
            // The reflected call returns an object that is cast to Task<JsonResult>, and its rows
            // are read as raw JSON.
            return await Rows<JsonElement>(await console.CallAsync<TController, JsonResult>(c => (Task<JsonResult>)action.Invoke(c, arguments)!));
        }
        // The tasks list the page names holds one row, the block task, whose Parameters carry its
        // message.
        Assert.Contains("KL listed block", Assert.Single(await ListAsync<TasksController>("/MobileDeviceTasks/All")).GetProperty("Parameters").GetString());
        // The notifications list the page names holds one row, the notification added above.
        Assert.Equal(8, Assert.Single(await ListAsync<AgentsController>("/MobileAgents/AllNotifications")).GetProperty("NotificationType").GetInt32());
    }

    [Fact]
    public async Task MobileAgents_RegistrationWithoutALicence_IsRefused_ButTheConfigurationIsSavedAndItsCodesShown()
    {
        // A device reporting its inventory as the AndroidInventory route hands it on: a new one needs a free licence slot, a known one is updated.
        var known = await AddAndroidAgentAsync("KL known phone");
        using (var scope = console.Api.Services.CreateScope())
        using (var context = scope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync()))
        {
            var devices = new Pelbefen.BusinessLogic.Services.AgentsInventory.AndroidAgentCommunicationService(context, scope.ServiceProvider, scope.ServiceProvider.GetRequiredService<AutoMapper.IMapper>());
            // A device not yet known, with no licence slot free, gets null instead of an id.
            Assert.Null(await devices.Inventory(new() { DeviceName = "KL new phone", DeviceSerialNo = "KL-SN-1", ActivationType = 0 }));
            // Reporting with a known AgentId returns that same id, the existing record being
            // updated.
            Assert.Equal(known, await devices.Inventory(new() { AgentId = known, DeviceName = "KL known phone", DeviceModel = "Pixel", ActivationType = 0 }));
        }

        // GenerateConfigurationToken answers a JSON string of exactly six digits.
        var token = Assert.IsType<JsonResult>(await console.CallAsync<AgentsController, IActionResult>(c => c.GenerateConfigurationToken()));
        Assert.Matches("^[0-9]{6}$", (string)token.Value!);
        // The configuration page's model is edited and posted back whole, so unchanged settings
        // keep their values.
        var configuration = (AgentConfigurationVM)Assert.IsType<ViewResult>(await console.CallAsync<ConfigurationController, IActionResult>(c => c.Index())).Model!;
        configuration.General.MobileAgentAutomaticUpdate = true;
        configuration.General.MobileAgentCurrentVersionCode = "42";
        // A successful save redirects back instead of re-rendering the form.
        Assert.IsType<RedirectToActionResult>(await console.CallAsync<ConfigurationController, IActionResult>(c => c.Index(configuration)));
        // Reading the page again shows the stored version code and a non-empty standard
        // configuration code.
        var saved = (AgentConfigurationVM)((ViewResult)await console.CallAsync<ConfigurationController, IActionResult>(c => c.Index())).Model!;
        Assert.Equal("42", saved.General.MobileAgentCurrentVersionCode);
        Assert.False(string.IsNullOrEmpty(saved.ConfigurationCodes.StandardValue));
        // GetConfigurationCodePartial only has to render a partial view for these arguments.
        Assert.IsType<PartialViewResult>(await console.CallAsync<AgentsController, IActionResult>(c => c.GetConfigurationCodePartial(0, false)));
    }

    [Fact]
    public async Task DirectorySynchronization_FromAnLdapServer_RunsAndIsLogged_WithTheUnitAndItsPersonsAdded()
    {
        // The using keeps slapd alive for the whole test, then kills it and deletes its files.
        using var ldap = LdapServer.Start();
        using var admin = await console.CreateSignedInBrowserAsync();
        // The tenant id is taken from the hidden DralaDexId field of an anonymous login page; it
        // opens the context below and is sent with the new organization. If the field is missing,
        // the empty match makes Guid.Parse throw.
        var tenant = Regex.Match(await console.CreateBrowser().GetStringAsync("/Accounts/Login"), "name=\"DralaDexId\"[^>]*value=\"([^\"]*)\"").Groups[1].Value;
        // This context serves direct repository reads and, later, the synchronization service.
        using var scope = console.Api.Services.CreateScope();
        using var context = scope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(Guid.Parse(tenant));

        // The controller points at the running slapd's loopback port, binds as the admin DN with
        // its password, and takes the directory suffix as base DN.
        var savedController = await PostJsonAsync(admin, "/DomainControllers/Create", ("DomainController.Name", "FK LDAP"), ("DomainController.DataSource", "0"),
            ("DomainController.DomainControllerAddress", "127.0.0.1"), ("DomainController.Port", ldap.Port.ToString()), ("DomainController.Username", LdapServer.Admin),
            ("DomainController.Password", LdapServer.Password), ("DomainController.BaseDN", LdapServer.Suffix));
        Assert.True(savedController.GetProperty("isValid").GetBoolean());
        // The new controller's id is read from the repository by its name.
        var domainController = (await context.DomainControllerRepository.GetAllAsync()).Data.Single(x => x.Name == "FK LDAP").Id.ToString();
        // Asking the tree for the suffix returns its children, among them the People unit.
        var tree = JsonDocument.Parse(await admin.GetStringAsync($"/ActiveDirectories/Directories?domainControllerId={domainController}&id={LdapServer.Suffix}")).RootElement;
        Assert.Contains(tree.EnumerateArray(), x => x.GetProperty("id").GetString() == $"ou=People,{LdapServer.Suffix}");
        // The directory's page and a person's node details open from the tree.
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync($"/ActiveDirectories/DirectoryDetails?domainControllerId={domainController}")).StatusCode);
        // The node id is escaped because the DN holds a space and commas; the partial shows John
        // Doe's uid.
        Assert.Contains("jdoe", await admin.GetStringAsync($"/ActiveDirectories/NodeDetailsPartialView?domainControllerId={domainController}&id={Uri.EscapeDataString($"cn=John Doe,ou=People,{LdapServer.Suffix}")}"));

        // Any organization type will do; the first stored one is taken.
        var organizationType = (await context.OrganizationTypesRepository.GetAllAsync()).Data.First().Id.ToString();
        var organization = await PostJsonAsync(admin, "/Organizations/Create", ("Name", "FK directory organization"), ("OrganizationTypeId", organizationType), ("ImageUpload.DralaDexId", tenant));
        // The raw JSON becomes the failure message if the reply has no localId.
        Assert.True(organization.TryGetProperty("localId", out _), organization.GetRawText());
        var organizationId = organization.GetProperty("localId").GetString()!;

        // A person attribute, a single select over the dictionary "Computer case size", to which the directory's title is mapped; John Doe's title is one of its values.
        ldap.Modify($"dn: cn=John Doe,ou=People,{LdapServer.Suffix}\nchangetype: modify\nadd: title\ntitle: Medium\n");
        // A unique attribute name, 'FKSize' followed by six hex digits of a new Guid, keeps
        // repeated runs from clashing in the shared database.
        var size = "FKSize" + Guid.NewGuid().ToString("N")[..6];
        // The dictionary must already exist among the definitions; Single fails otherwise.
        var dictionaryId = (await RowsAsync(admin, "/DictionaryDefinitions/All")).Single(x => x.GetProperty("Name").GetString() == "Computer case size").GetProperty("Id").GetString()!;
        // The attribute form is fetched and posted back with its own defaults, only the name,
        // types, dictionary and the two label entries put in.
        Assert.True((await PostJsonAsync(admin, "/PersonAttributes/Create", FormFields(await admin.GetStringAsync("/PersonAttributes/Create"), "Attribute.", ("Attribute.Name", size), ("Attribute.DataTypeId", "5"),
            ("Attribute.ControlTypeId", "6"), ("Attribute.DictionaryDefinitionId", dictionaryId), ("Attribute.Label.Entries[0].Text", size), ("Attribute.Label.Entries[1].Text", size)))).GetProperty("success").GetBoolean());

        // The form's own defaults (filters, identification, field mapping) are posted back with the chosen server, unit and organization.
        var form = await admin.GetStringAsync("/ActiveDirectorySynchronizationConfigurations/Create");
        // Mapping rows are added as the grid's "Add new value" does: units take their names from "ou", workstations their names from "cn" and descriptions from "description".
        var row = Regex.Matches(form, "name=\"Config\\.FieldMapping\\[(\\d+)\\]\\.DomainField\"").Count;
        (string Name, string Value)[] chosen = [("Config.Name", "FK LDAP sync"), ("Config.IncludedOUs", $"ou=People,{LdapServer.Suffix}"), ("Config.DomainControllerId", domainController),
            ("Config.OrganizationId", organizationId), ($"Config.FieldMapping[{row}].DirectoryServiceField", "ou"), ($"Config.FieldMapping[{row}].DomainField", "OrganizationalUnit.Name"),
            ($"Config.FieldMapping[{row}].DataType", "0"), ($"Config.FieldMapping[{row}].ObjectType", "0"), ($"Config.FieldMapping[{row + 1}].DirectoryServiceField", "cn"),
            ($"Config.FieldMapping[{row + 1}].DomainField", "Workstation.Name"), ($"Config.FieldMapping[{row + 1}].DataType", "0"), ($"Config.FieldMapping[{row + 1}].ObjectType", "0"),
            ($"Config.FieldMapping[{row + 2}].DirectoryServiceField", "description"), ($"Config.FieldMapping[{row + 2}].DomainField", "Workstation.Description"),
            ($"Config.FieldMapping[{row + 2}].DataType", "0"), ($"Config.FieldMapping[{row + 2}].ObjectType", "0"), ($"Config.FieldMapping[{row + 3}].DirectoryServiceField", "title"),
            ($"Config.FieldMapping[{row + 3}].DomainField", $"Person.{size}"), ($"Config.FieldMapping[{row + 3}].DataType", "0"), ($"Config.FieldMapping[{row + 3}].ObjectType", "0")];
        // The next free mapping index is the count of DomainField inputs the form already has:
        // with, say, five default rows numbered 0 to 4, row is 5 and the four added rows take 5 to
        // 8. FormFields keeps the form's 'Config.' fields and replaces any that a chosen field
        // names.
        var savedConfiguration = await PostJsonAsync(admin, "/ActiveDirectorySynchronizationConfigurations/Create", FormFields(form, "Config.", chosen));
        // The raw reply is the failure message if the save is refused.
        Assert.True(savedConfiguration.GetProperty("success").GetBoolean(), savedConfiguration.GetRawText());
        // The configuration id is read from the grid by its name.
        var configuration = (await RowsAsync(admin, "/ActiveDirectorySynchronizationConfigurations/All")).Single(x => x.GetProperty("Name").GetString() == "FK LDAP sync").GetProperty("Id").GetString()!;

        // A synchronization run as the task scheduler starts one for the configuration's schedule.
        var service = new DirectoryServiceSynchronizationService(context, scope.ServiceProvider.GetRequiredService<ILogger<DirectoryServiceSynchronizationService>>(),
            scope.ServiceProvider, scope.ServiceProvider.GetRequiredService<LdapDiscoveryContextFactory>());
        // SynchronizeOrganization answers true for a completed run of this configuration over this
        // organization.
        Assert.True(await service.SynchronizeOrganization(Guid.Parse(organizationId), Guid.Parse(configuration)));

        // The run is logged: the unit is added and both persons of the directory are read.
        var run = (await RowsAsync(admin, "/DirectoryServiceSynchronizationLogs/All")).Single(x => x.GetProperty("DirectoryServiceSynchronizationConfigurationName").GetString() == "FK LDAP sync");
        // The log row's SynchronizationResult holds the change counts and the text log checked
        // below.
        var result = run.GetProperty("SynchronizationResult");
        // One unit, ou=People, is added.
        Assert.Equal(1, result.GetProperty("OUChanges").GetProperty("Added").GetInt32());
        // 'Retrieving 2 users.' counts John Doe and Anna Smith, the two persons slapd was seeded
        // with.
        Assert.Contains(result.GetProperty("Log").EnumerateArray(), x => x.GetString() == "Retrieving 2 users.");
        Assert.Contains(result.GetProperty("Log").EnumerateArray(), x => x.GetString() == "Users updating/adding completed.");

        // Both persons of the directory are stored, each with its login, and listed in the persons grid.
        Assert.Equal(2, result.GetProperty("PersonChanges").GetProperty("Added").GetInt32());
        // Each of the two persons also gets one user login.
        Assert.Equal(2, result.GetProperty("UserLoginChanges").GetProperty("Added").GetInt32());
        // The persons grid is read once and searched for both seeded names.
        var persons = await RowsAsync(admin, "/Persons/All");
        Assert.Contains(persons, p => p.GetProperty("FirstName").GetString() == "John" && p.GetProperty("LastName").GetString() == "Doe");
        Assert.Contains(persons, p => p.GetProperty("FirstName").GetString() == "Anna" && p.GetProperty("LastName").GetString() == "Smith");
        // John Doe holds the dictionary value whose text is his title.
        var johnDoe = persons.Single(p => p.GetProperty("FirstName").GetString() == "John" && p.GetProperty("LastName").GetString() == "Doe").GetProperty("Id").GetString()!;
        // The attribute's id is read back by its unique name from the attributes grid.
        var sizeId = (await RowsAsync(admin, "/PersonAttributes/All")).Single(x => x.GetProperty("Name").GetString() == size).GetProperty("Id").GetString()!;
        // The stored value of the new attribute for John Doe reads back as the text 'Medium' added
        // to his title.
        Assert.Equal("Medium", await context.PersonDAORepository.GetPersonAttributeValue(Guid.Parse(sizeId), Guid.Parse(johnDoe)));

        // The directory's computer is listed among the directory service workstations.
        Assert.Equal(1, result.GetProperty("WorkstationChanges").GetProperty("Added").GetInt32());
        // FK-PC-01 is the device entry seeded under ou=People.
        Assert.Contains(await RowsAsync(admin, "/DirectoryServiceWorkstations/All"), x => x.GetProperty("Name").GetString() == "FK-PC-01");

        // A directory-service data-source synchronization offers the domain controllers as its sources and the asset attributes as destinations;
        // saved active with automatic creation, identification by name and name/description rows (as the grids add them), its run creates the workstation asset.
        var sourceForm = await admin.GetStringAsync("/DataSourceSynchronizationConfig/Create?sourceTypeId=1");
        // The source-type-1 form's markup refers to the domain controllers list address.
        Assert.Contains("/DomainControllers/AllForList", sourceForm);
        // The asset name and description attributes are looked up by system code to fill the
        // destination side of the identification and mapping rows.
        var (assetName, assetDescription) = ((await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Pelbefen.Shared.SystemAttributeCode.AssetName)).ToString()!,
            (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Pelbefen.Shared.SystemAttributeCode.AssetDescription)).ToString()!);
        // The destination type is the value of the option labelled Workstation; the identification
        // row and mapping row 0 pair the same fixed source attribute id with the asset name, and
        // mapping row 1 pairs another with the description.
        var source = await PostJsonAsync(admin, "/DataSourceSynchronizationConfig/Create", FormFields(sourceForm, "Config.", ("Config.Name", "FK directory workstations"), ("Config.IsActive", "true"),
            ("Config.DestinationObjectTypeId", Regex.Match(sourceForm, "<option value=\"([^\"]*)\">Workstation<").Groups[1].Value), ("Config.Sources.SourceListIds", domainController),
            ("Config.SynchronizationOptions.AutomaticCreation", "true"), ("Config.ObjectsIdentification.IdentificationAttributes[0].SourceAttributeId", "95cae311-995f-466b-8ae9-d9114f48c20e"),
            ("Config.ObjectsIdentification.IdentificationAttributes[0].DestinationAttributeId", assetName), ("Config.FieldMapping.Mappings[0].SourceAttributeId", "95cae311-995f-466b-8ae9-d9114f48c20e"),
            ("Config.FieldMapping.Mappings[0].DestinationAttributeId", assetName), ("Config.FieldMapping.Mappings[1].SourceAttributeId", "76e6c259-9877-489b-a52e-cea187419183"),
            ("Config.FieldMapping.Mappings[1].DestinationAttributeId", assetDescription)));
        // This form's reply reports its result as 'Succeed', not 'success'.
        Assert.True(source.GetProperty("Succeed").GetBoolean(), source.GetRawText());
        var sourceRow = (await RowsAsync(admin, "/DataSourceSynchronizationConfig/All")).Single(x => x.GetProperty("Name").GetString() == "FK directory workstations");
        // The one stored source is this test's domain controller.
        Assert.Equal(domainController, Assert.Single(sourceRow.GetProperty("Sources").GetProperty("SourceListIds").EnumerateArray()).GetString());
        // Its edit form shows the rows with the asset attributes chosen, and posted back keeps them.
        var sourceEdit = await admin.GetStringAsync($"/DataSourceSynchronizationConfig/Edit?id={sourceRow.GetProperty("Id").GetString()}");
        // The edit page marks the asset name attribute as selected, so FormFields carries it when
        // posting back.
        Assert.Contains($"<option selected=\"selected\" value=\"{assetName}\">", sourceEdit);
        // SourceListIds is given again with the controller id; every other field goes back as the
        // edit form shows it.
        Assert.True((await PostJsonAsync(admin, "/DataSourceSynchronizationConfig/Edit", FormFields(sourceEdit, "Config.", ("Config.Sources.SourceListIds", domainController)))).GetProperty("Succeed").GetBoolean());
        // Runs one data-source pass and returns the assets named FK-PC-01; Single at the call
        // sites turns a duplicate asset into a failure.
        async Task<List<JsonElement>> SynchronizeWorkstationsAsync()
        {
            // The background pass runs this service for an active configuration without a schedule, on a context of its own.
            using var runScope = console.Api.Services.CreateScope();
            // A context of its own for the tenant read from the login page.
            using var runContext = runScope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(Guid.Parse(tenant));
            // Only active configurations are returned; this one was saved with IsActive true.
            var config = (await runContext.DataSourceSynchronizationConfigRepository.GetAllActive()).Data.Single(x => x.Name == "FK directory workstations");
            // The pass is built from the stored configuration and awaited before the assets are
            // read.
            await new Pelbefen.BusinessLogic.CMDB.Services.DirectoryServiceDataSynchronizationService(runContext, config, runScope.ServiceProvider.GetRequiredService<ILogger<MdmDirectoryConsoleTests>>()).Synchronize();
            // Assets are read through AssetsController as one page of 500 rows, so the workstation
            // is found while the list fits in that page.
            var assets = JsonSerializer.SerializeToElement(Assert.IsType<JsonResult>(await console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.AssetsController, IActionResult>(
                c => c.All(new DataSourceRequest { Page = 1, PageSize = 500 }))).Value).GetProperty("Data");
            // Only assets with the directory computer's name are kept.
            return assets.EnumerateArray().Where(x => x.GetProperty("Name").GetString() == "FK-PC-01").ToList();
        }
        // The first pass creates the asset, its description copied from the directory entry's
        // description.
        Assert.Equal("Front desk PC", Assert.Single(await SynchronizeWorkstationsAsync()).GetProperty("Description").GetString());

        // A second run after a change in the directory updates the unit and both persons instead of adding them again.
        ldap.Modify($"dn: cn=John Doe,ou=People,{LdapServer.Suffix}\nchangetype: modify\nreplace: sn\nsn: Doe-Brown\n\ndn: cn=FK-PC-01,ou=People,{LdapServer.Suffix}\nchangetype: modify\nreplace: description\ndescription: Back office PC\n");
        // The second run uses a new scope and context, not the one from the first run.
        using (var nextScope = console.Api.Services.CreateScope())
        using (var nextContext = nextScope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(Guid.Parse(tenant)))
        {
            // The task scheduler runs each occurrence on a context of its own.
            Assert.True(await new DirectoryServiceSynchronizationService(nextContext, nextScope.ServiceProvider.GetRequiredService<ILogger<DirectoryServiceSynchronizationService>>(),
                nextScope.ServiceProvider, nextScope.ServiceProvider.GetRequiredService<LdapDiscoveryContextFactory>()).SynchronizeOrganization(Guid.Parse(organizationId), Guid.Parse(configuration)));
        }
        // The second log row is the one for this configuration whose id differs from the first
        // run's.
        var second = (await RowsAsync(admin, "/DirectoryServiceSynchronizationLogs/All")).Single(x => x.GetProperty("DirectoryServiceSynchronizationConfigurationName").GetString() == "FK LDAP sync"
            && x.GetProperty("Id").GetString() != run.GetProperty("Id").GetString()).GetProperty("SynchronizationResult");
        // (0, 1, 0, 2): no unit or person added, the one unit and both persons updated.
        Assert.Equal((0, 1, 0, 2), (second.GetProperty("OUChanges").GetProperty("Added").GetInt32(), second.GetProperty("OUChanges").GetProperty("Updated").GetInt32(),
            second.GetProperty("PersonChanges").GetProperty("Added").GetInt32(), second.GetProperty("PersonChanges").GetProperty("Updated").GetInt32()));
        // John's changed surname reached the stored person.
        Assert.Contains(await RowsAsync(admin, "/Persons/All"), p => p.GetProperty("FirstName").GetString() == "John" && p.GetProperty("LastName").GetString() == "Doe-Brown");
        // The next data-source run finds the asset by its name and updates it instead of adding another.
        Assert.Equal("Back office PC", Assert.Single(await SynchronizeWorkstationsAsync()).GetProperty("Description").GetString());
        // Removing the data-source configuration answers 204, so it is not left active in the
        // shared database.
        Assert.Equal(HttpStatusCode.NoContent, (await admin.GetAsync($"/DataSourceSynchronizationConfig/Remove?id={sourceRow.GetProperty("Id").GetString()}")).StatusCode);

        // The run's log downloads as text; the configuration is renamed through its form, and kept while runs are logged for it.
        var log = await admin.GetStringAsync($"/DirectoryServiceSynchronizationLogs/DownloadLog?id={run.GetProperty("Id").GetString()}");
        // The downloaded log of the first run names the controller it read from.
        Assert.Contains("Controller: FK LDAP", log);
        var edit = await admin.GetStringAsync($"/ActiveDirectorySynchronizationConfigurations/Edit?id={configuration}");
        // Only the name changes; every other field goes back as the edit form shows it.
        var edited = await PostJsonAsync(admin, "/ActiveDirectorySynchronizationConfigurations/Edit", FormFields(edit, "Config.", ("Config.Name", "FK LDAP sync renamed")));
        // The raw reply is the failure message if the rename is refused.
        Assert.True(edited.GetProperty("success").GetBoolean(), edited.GetRawText());
        Assert.Contains(await RowsAsync(admin, "/ActiveDirectorySynchronizationConfigurations/All"), x => x.GetProperty("Name").GetString() == "FK LDAP sync renamed");
        // Removing a configuration with logged runs answers 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await admin.GetAsync($"/ActiveDirectorySynchronizationConfigurations/Remove?id={configuration}")).StatusCode);
        // The configuration is still listed under its id after the refused removal.
        Assert.Contains(await RowsAsync(admin, "/ActiveDirectorySynchronizationConfigurations/All"), x => x.GetProperty("Id").GetString() == configuration);
    }

    [Fact]
    public async Task DomainController_IsTestedAgainstTheDirectory_EditedAndRemoved()
    {
        using var ldap = LdapServer.Start();
        using var admin = await console.CreateSignedInBrowserAsync();
        (string, string)[] server = [("DomainController.Name", "KL LDAP"), ("DomainController.DataSource", "0"), ("DomainController.DomainControllerAddress", "127.0.0.1"),
            ("DomainController.Port", ldap.Port.ToString()), ("DomainController.Username", LdapServer.Admin), ("DomainController.BaseDN", LdapServer.Suffix)];
        // test strips the 'DomainController.' prefix from each name by slicing past its length, so
        // 'DomainController.Port' is posted as 'Port', and appends the given password as
        // 'Password'.
        var test = (string Password) => PostJsonAsync(admin, "/DomainControllers/Test", [.. server.Select(x => (x.Item1["DomainController.".Length..], x.Item2)), ("Password", Password)]);
        var tested = await test(LdapServer.Password);
        // The right password binds, and the raw reply is the message if it does not.
        Assert.True(tested.GetProperty("Succeed").GetBoolean(), tested.GetRawText());
        // A wrong password makes the same test report failure.
        Assert.False((await test("wrong")).GetProperty("Succeed").GetBoolean());

        // Create takes the prefixed fields plus the password, which the server array leaves out.
        Assert.True((await PostJsonAsync(admin, "/DomainControllers/Create", [.. server, ("DomainController.Password", LdapServer.Password)])).GetProperty("isValid").GetBoolean());
        // The new controller's id is read from the grid by name.
        var id = (await RowsAsync(admin, "/DomainControllers/All")).Single(x => x.GetProperty("Name").GetString() == "KL LDAP").GetProperty("Id").GetString();
        var form = await admin.GetStringAsync($"/DomainControllers/Edit?id={id}");
        // The edit form goes back under its prefix with a new name and the password given again.
        Assert.True((await PostJsonAsync(admin, "/DomainControllers/Edit", FormFields(form, "DomainController.", ("DomainController.Name", "KL LDAP renamed"), ("DomainController.Password", LdapServer.Password)))).GetProperty("isValid").GetBoolean());
        Assert.Contains(await RowsAsync(admin, "/DomainControllers/All"), x => x.GetProperty("Name").GetString() == "KL LDAP renamed");
        // Remove is a GET answering 204.
        Assert.Equal(HttpStatusCode.NoContent, (await admin.GetAsync($"/DomainControllers/Remove?id={id}")).StatusCode);
        // The id no longer appears among the controllers.
        Assert.DoesNotContain(await RowsAsync(admin, "/DomainControllers/All"), x => x.GetProperty("Id").GetString() == id);
    }

    [Fact]
    public async Task DirectoryScreens_DataSourceDefinitionsWorkstationsAndFieldMapping_Answer()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync("/DataSourceDefinitions")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync("/DirectoryServiceWorkstations")).StatusCode);
        // objectType=0 asks for the mapping targets of one object type; some element's text must
        // mention Person.FirstName.
        var mapping = JsonDocument.Parse(await admin.GetStringAsync("/ActiveDirectorySynchronizationConfigurations/GetServerFieldMapping?objectType=0")).RootElement;
        Assert.Contains(mapping.EnumerateArray(), x => x.ToString().Contains("Person.FirstName"));
    }

    [Fact]
    public async Task DatabaseConnection_KeepsItsPasswordOnEdit_AndADataSourceSynchronizationFromIt_IsSavedAndFailsPlainlyOnAPostgreSqlServer()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        // The synchronization reads SQL Server and Oracle sources only; this one points at this machine's PostgreSQL port.
        (string, string)[] connection = [("DatabaseEngine", "0"), ("Server", "127.0.0.1,5432"), ("DatabaseName", "kl_source"), ("UserName", "pelbefen"), ("ADAuthorization", "false")];
        // Create gets the shared connection fields plus a name and a password, and reports
        // 'Succeed'.
        Assert.True((await PostJsonAsync(admin, "/DatabaseConnections/Create", [.. connection, ("Name", "KL source"), ("Password", "pelbefen")])).GetProperty("Succeed").GetBoolean());
        // The connection's id is read from the grid by its name.
        var id = (await RowsAsync(admin, "/DatabaseConnections/All")).Single(x => x.GetProperty("Name").GetString() == "KL source").GetProperty("Id").GetString()!;
        // The edit form shows no password: left blank, the stored one is kept.
        var edited = await PostJsonAsync(admin, "/DatabaseConnections/Edit", [.. connection, ("Id", id), ("Name", "KL source db"), ("Password", ""), ("IsEdit", "True")]);
        Assert.True(edited.GetProperty("Succeed").GetBoolean(), edited.GetRawText());
        // The row is picked by id, since the edit changed the name.
        var stored = (await RowsAsync(admin, "/DatabaseConnections/All")).Single(x => x.GetProperty("Id").GetString() == id);
        Assert.Equal("KL source db", stored.GetProperty("Name").GetString());
        Assert.False(string.IsNullOrEmpty(stored.GetProperty("Password").GetString()));

        // A "Database [Agents]" synchronization of the connection's table into workstations, one mapping row posted as the grid adds it.
        var form = await admin.GetStringAsync("/DataSourceSynchronizationConfig/Create?sourceTypeId=7");
        // The Workstation destination's value is scraped from its option in the form.
        var workstation = Regex.Match(form, "<option value=\"([^\"]*)\">Workstation<").Groups[1].Value;
        // The connection id is the only source, 'workstations' the table to read, and one mapping
        // row keyed by the source label 'name' fills the destination 'Name'.
        var saved = await PostJsonAsync(admin, "/DataSourceSynchronizationConfig/Create", FormFields(form, "Config.", ("Config.Name", "KL database agents"), ("Config.IsActive", "true"),
            ("Config.DestinationObjectTypeId", workstation), ("Config.Sources.SourceListIds", id), ("Config.SynchronizationOptions.AutomaticCreation", "true"),
            ("Config.SynchronizationOptions.ViewOrTableName", "workstations"), ("Config.FieldMapping.Mappings[0].SourceAttributeLabel", "name"), ("Config.FieldMapping.Mappings[0].DestinationAttributeId", "Name")));
        Assert.True(saved.GetProperty("Succeed").GetBoolean(), saved.GetRawText());
        var row = (await RowsAsync(admin, "/DataSourceSynchronizationConfig/All")).Single(x => x.GetProperty("Name").GetString() == "KL database agents");
        // The stored configuration names this connection as its single source.
        Assert.Equal(id, Assert.Single(row.GetProperty("Sources").GetProperty("SourceListIds").EnumerateArray()).GetString());
        // The table name is kept in the stored options.
        Assert.Equal("workstations", row.GetProperty("SynchronizationOptions").GetProperty("ViewOrTableName").GetString());
        // The edit page opens for the stored configuration.
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync($"/DataSourceSynchronizationConfig/Edit?id={row.GetProperty("Id").GetString()}")).StatusCode);

        // The background pass runs this service for an active configuration without a schedule: SQL Server's client can't talk to PostgreSQL.
        using (var scope = console.Api.Services.CreateScope())
        using (var context = scope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync()))
        {
            // Only active configurations are returned; this one was saved active.
            var config = (await context.DataSourceSynchronizationConfigRepository.GetAllActive()).Data.Single(x => x.Name == "KL database agents");
            var synchronization = new Pelbefen.BusinessLogic.CMDB.Services.DatabaseAgentDataSynchronizationService(context, config, scope.ServiceProvider.GetRequiredService<ILogger<MdmDirectoryConsoleTests>>());
            // ThrowsAnyAsync accepts DbException or any subclass, so the exact provider exception
            // type does not matter.
            await Assert.ThrowsAnyAsync<System.Data.Common.DbException>(synchronization.Synchronize);
        }
        // The configuration naming the connection is removed before the connection itself.
        Assert.Equal(HttpStatusCode.NoContent, (await admin.GetAsync($"/DataSourceSynchronizationConfig/Remove?id={row.GetProperty("Id").GetString()}")).StatusCode);
        Assert.Equal(HttpStatusCode.NoContent, (await admin.GetAsync($"/DatabaseConnections/Remove?id={id}")).StatusCode);
        // The connection is gone from the grid.
        Assert.DoesNotContain(await RowsAsync(admin, "/DatabaseConnections/All"), x => x.GetProperty("Id").GetString() == id);
    }

    [Fact]
    public async Task VirtualizationSynchronizations_MadeInTheConsole_StoreTheirSecretEncrypted_AndTheirPassesReachTheServer()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        // Source type 5 opens the form used for both virtualization sources.
        var form = await admin.GetStringAsync("/DataSourceSynchronizationConfig/Create?sourceTypeId=5");
        // A VMware host (0) and a Hyper-V host (1) source into VM hosts, each with its server's account (an empty sources list posts nothing).
        foreach (var (name, objectType) in new[] { ("KL vCenter", "0"), ("KL Hyper-V", "1") })
        {
            // Each configuration points at loopback port 9 with a client id and the secret
            // 'kl-secret'; the destination is the option labelled VM Host, and the Where drops the
            // sources field from the post.
            var saved = await PostJsonAsync(admin, "/DataSourceSynchronizationConfig/Create", FormFields(form, "Config.", ("Config.Name", name), ("Config.IsActive", "true"),
                ("Config.SourceObjectType", objectType), ("Config.DestinationObjectTypeId", Regex.Match(form, "<option value=\"([^\"]*)\">VM Host<").Groups[1].Value),
                ("Config.SynchronizationOptions.Url", "https://127.0.0.1:9"), ("Config.SynchronizationOptions.HostNameOrAddress", "127.0.0.1"),
                ("Config.SynchronizationOptions.ClientId", "kl.admin"), ("Config.SynchronizationOptions.ClientSecret", "kl-secret")).Where(x => x.Name != "Config.Sources.SourceListIds").ToArray());
            // The raw reply is the failure message if a save is refused.
            Assert.True(saved.GetProperty("Succeed").GetBoolean(), saved.GetRawText());
        }
        // SourcesAsync returns the rows of the two configurations made here, picked by name out of
        // the shared list.
        async Task<List<JsonElement>> SourcesAsync() => (await RowsAsync(admin, "/DataSourceSynchronizationConfig/All")).Where(x => x.GetProperty("Name").GetString() is "KL vCenter" or "KL Hyper-V").ToList();
        // The edit form shows no secret: posted back blank, the stored one is kept.
        var vcenter = (await SourcesAsync()).Single(x => x.GetProperty("Name").GetString() == "KL vCenter").GetProperty("Id").GetString();
        // The vCenter configuration's edit form is fetched by its id.
        var edit = await admin.GetStringAsync($"/DataSourceSynchronizationConfig/Edit?id={vcenter}");
        // The edit form goes back as it stands, again without the sources field.
        var edited = await PostJsonAsync(admin, "/DataSourceSynchronizationConfig/Edit", FormFields(edit, "Config.").Where(x => x.Name != "Config.Sources.SourceListIds").ToArray());
        Assert.True(edited.GetProperty("Succeed").GetBoolean(), edited.GetRawText());
        // Neither stored row shows the plain 'kl-secret', neither the one just edited nor the one
        // only created.
        Assert.All(await SourcesAsync(), x => Assert.NotEqual("kl-secret", x.GetProperty("SynchronizationOptions").GetProperty("ClientSecret").GetString()));

        // The background pass runs this service for an active configuration without a schedule.
        using (var scope = console.Api.Services.CreateScope())
        using (var context = scope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync()))
        {
            // Both configurations were saved active, so both are among these.
            var configs = (await context.DataSourceSynchronizationConfigRepository.GetAllActive()).Data;
            var logger = scope.ServiceProvider.GetRequiredService<ILogger<MdmDirectoryConsoleTests>>();
            // The vCenter stand-in refuses the login, so the pass ends with no host read.
            await new Pelbefen.BusinessLogic.CMDB.Services.VirtualizationDataSynchronizationService(context, configs.Single(x => x.Name == "KL vCenter"), logger).Synchronize();
            // Reading VMware hosts finds none after the vCenter pass.
            Assert.Empty((await context.VInfrastructureElementRepository.GetAllHosts((int)Pelbefen.Shared.Virtualization.VirtualizationType.VMWare)).Data);
            // Hyper-V is read over WMI, which runs on Windows only.
            await Assert.ThrowsAsync<PlatformNotSupportedException>(new Pelbefen.BusinessLogic.CMDB.Services.VirtualizationDataSynchronizationService(context, configs.Single(x => x.Name == "KL Hyper-V"), logger).Synchronize);
        }
        // Both configurations are removed so they do not stay active in the shared database.
        foreach (var source in await SourcesAsync())
        {
            Assert.Equal(HttpStatusCode.NoContent, (await admin.GetAsync($"/DataSourceSynchronizationConfig/Remove?id={source.GetProperty("Id").GetString()}")).StatusCode);
        }
    }

    [Fact]
    public async Task GoogleDirectory_CannotBeReachedHere_ItsSynchronizationFailsPlainly()
    {
        using var scope = console.Api.Services.CreateScope();
        using var context = scope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync());
        // The credential is stored directly; its token's IssuedUtc is now, so with expires_in of
        // 3600 it is an hour from expiring when the action reads it.
        var credential = new Pelbefen.Domain.Entities.Credentials.Credential
        {
            Id = Guid.NewGuid(), Name = "KL Google", Enabled = true, CredentialType = Pelbefen.Shared.CredentialType.Google,
            Data = Newtonsoft.Json.JsonConvert.SerializeObject(new Pelbefen.Shared.Credentials.GoogleOAuthCredentialData { ClientId = "kl-client", ClientSecret = "kl-secret", AuthToken = "{\"access_token\":\"kl-token\",\"token_type\":\"Bearer\",\"expires_in\":3600,\"IssuedUtc\":\"" + DateTime.UtcNow.ToString("o") + "\"}" }),
        };
        await context.CredentialRepository.AddAsync(credential);
        await context.CommitAsync();

        // The action gets the credential id and an organization id that matches nothing stored;
        // the remaining arguments are Guid.Empty and null.
        var synchronization = new Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.SynchronizeUsersWithGoogleWorkspaceAction(new() { CredentialId = credential.Id, OrganizationId = Guid.NewGuid() },
            context, Guid.Empty, null, scope.ServiceProvider.GetRequiredService<ILogger<MdmDirectoryConsoleTests>>());
        // The stored token is sent to Google's directory, whose address the client names itself and which cannot be reached here.
        var failure = await Assert.ThrowsAsync<HttpRequestException>(synchronization.DoActionAsync);
        // Only the host name in the message is checked, not the full address.
        Assert.Contains("googleapis.com", failure.Message);
    }

    [Fact]
    public async Task MicrosoftGraphDirectory_CannotBeReachedHere_ItsSynchronizationFailsPlainly()
    {
        using var scope = console.Api.Services.CreateScope();
        using var context = scope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync());
        // This token JSON carries no IssuedUtc, unlike the Google one.
        var credential = new Pelbefen.Domain.Entities.Credentials.Credential
        {
            Id = Guid.NewGuid(), Name = "KL Graph", Enabled = true, CredentialType = Pelbefen.Shared.CredentialType.Microsoft,
            Data = Newtonsoft.Json.JsonConvert.SerializeObject(new Pelbefen.Shared.Credentials.MicrosoftOAuthCredentialData { ClientId = "kl-client", TenantId = "kl-tenant", ClientSecret = "kl-secret", AuthToken = "{\"access_token\":\"kl-token\",\"token_type\":\"Bearer\",\"expires_in\":3600}" }),
        };
        await context.CredentialRepository.AddAsync(credential);
        await context.CommitAsync();
        // The organization is read only after the directory answers.
        var organization = Guid.NewGuid();

        // The action is built like the Google one, with the random organization id above.
        var synchronization = new Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.SynchronizeUsersWithMicrosoftGraphAction(new() { CredentialId = credential.Id, OrganizationId = organization },
            context, Guid.Empty, null, scope.ServiceProvider.GetRequiredService<ILogger<MdmDirectoryConsoleTests>>());
        // The stored credential's token is read back and Graph itself is asked, which cannot be reached here.
        var failure = await Assert.ThrowsAsync<HttpRequestException>(synchronization.DoActionAsync);
        // The message of the failed request names the Graph host.
        Assert.Contains("graph.microsoft.com", failure.Message);
    }

    [Fact]
    public async Task DirectorySynchronization_OfTwoUserGroupsWithTwoMembersEach_StoresTheGroupsTheirMembersAndTheWorkstation_AndARepeatAddsNothing()
    {
        using var ldap = LdapServer.Start();
        // GroupsLdif adds Mary Major and the two groups to the fresh directory before anything
        // reads it.
        ldap.Modify(GroupsLdif);
        using var admin = await console.CreateSignedInBrowserAsync();
        // The helper makes this test's own domain controller, organization and configuration, all
        // named after 'FK group sync'.
        var (domainController, organization, configuration) = await CreateGroupSynchronizationAsync(admin, ldap, "FK group sync");
        // SynchronizeAsync posts the console's synchronize request for this configuration and
        // organization; the reply's JSON root must be true.
        async Task SynchronizeAsync() => Assert.True((await PostJsonAsync(admin, $"/Organizations/SynchronizeUsers?adSynchronizationConfigurationId={configuration}&organizationUnitId={organization}")).GetBoolean());
        // The first run stores the groups and members checked below.
        await SynchronizeAsync();

        // The run ends and is logged with its result: the three persons, the workstation and both groups are stored
        // (added, or updated where another test's run of this directory stored them first).
        var run = Assert.Single(await RowsAsync(admin, "/DirectoryServiceSynchronizationLogs/All"), x => x.GetProperty("DirectoryServiceSynchronizationConfigurationName").GetString() == "FK group sync");
        // A non-null EndDate shows the run finished.
        Assert.NotEqual(JsonValueKind.Null, run.GetProperty("EndDate").ValueKind);
        var result = run.GetProperty("SynchronizationResult");
        // Stored adds Added and Updated for one change group, so a count holds whether this run or
        // an earlier test stored the object first.
        int Stored(string changes) => result.GetProperty(changes).GetProperty("Added").GetInt32() + result.GetProperty(changes).GetProperty("Updated").GetInt32();
        // (3, 3, 1, 2): John, Anna and Mary, a login for each, the one computer, and the two
        // groups.
        Assert.Equal((3, 3, 1, 2), (Stored("PersonChanges"), Stored("UserLoginChanges"), Stored("WorkstationChanges"), Stored("UserGroupChanges")));
        Assert.Contains(await RowsAsync(admin, "/DirectoryServiceWorkstations/All"), x => x.GetProperty("Name").GetString() == "FK-PC-01");

        // MembersAsync opens a scope and context of its own on each call and returns, for both
        // groups, each member row as its group id, its own id and its person id.
        async Task<List<(Guid Group, Guid Member, Guid Person)>> MembersAsync()
        {
            using var scope = console.Api.Services.CreateScope();
            using var context = scope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync());
            var members = new List<(Guid, Guid, Guid)>();
            foreach (var name in new[] { "FK Helpdesk", "FK Admins" })
            {
                // Each group's id is found by name; the null-forgiving Value expects the
                // synchronization to have created it.
                var group = (await context.UserGroupRepository.GetUserGroupIdByName(name))!.Value;
                // The member list is read for the group together with this test's domain
                // controller id.
                members.AddRange((await context.UserGroupMemberRepository.GetDomainMemberList(group, domainController)).Data.Select(x => (group, x.Id, x.PersonId)));
            }
            return members;
        }
        // Two groups with distinct ids, each with its two members, every member row with an id of its own.
        var members = await MembersAsync();
        // Helpdesk holds John and Anna, Admins holds Anna and Mary: four member rows, two distinct
        // groups, four distinct member ids and three distinct persons, since Anna is in both.
        Assert.Equal(4, members.Count);
        // Guid.Empty is left out of the distinct counts, so an unset id cannot pass as a group.
        Assert.Equal(2, members.Select(x => x.Group).Distinct().Count(x => x != Guid.Empty));
        // Likewise, an unset member id cannot pass as one of the four.
        Assert.Equal(4, members.Select(x => x.Member).Distinct().Count(x => x != Guid.Empty));
        Assert.Equal(3, members.Select(x => x.Person).Distinct().Count());

        // A second run updates the groups and adds no group or member twice.
        await SynchronizeAsync();
        // The second log row is the one whose id differs from the first run's.
        var second = (await RowsAsync(admin, "/DirectoryServiceSynchronizationLogs/All")).Single(x => x.GetProperty("DirectoryServiceSynchronizationConfigurationName").GetString() == "FK group sync"
            && x.GetProperty("Id").GetString() != run.GetProperty("Id").GetString()).GetProperty("SynchronizationResult");
        // The repeat adds no group and updates both.
        Assert.Equal((0, 2), (second.GetProperty("UserGroupChanges").GetProperty("Added").GetInt32(), second.GetProperty("UserGroupChanges").GetProperty("Updated").GetInt32()));
        // The sorted member ids match those before the repeat, so no member row was added or
        // replaced.
        Assert.Equal(members.Select(x => x.Member).Order(), (await MembersAsync()).Select(x => x.Member).Order());
    }

    [Fact]
    public async Task DirectorySynchronization_AskedByALoginThatOnlyReadsTheOrganization_DoesNotRun()
    {
        using var ldap = LdapServer.Start();
        using var admin = await console.CreateSignedInBrowserAsync();
        // Only the organization and configuration ids are needed; the domain controller id is
        // discarded.
        var (_, organization, configuration) = await CreateGroupSynchronizationAsync(admin, ldap, "FK read-only sync");
        // A login whose role holds every permission its page offers, and read access to every organization through a conditional group of that role.
        var role = await CreateRoleAsync(admin, "FK sync reader role");
        // The offered permissions are the values of the grantedPermissions fields on the role's
        // details page.
        var offered = Regex.Matches(await admin.GetStringAsync($"/Roles/Details/{role}"), "name=\"grantedPermissions\" value=\"([^\"]+)\"");
        // roleId goes first, then one grantedPermissions field per offered permission; the reply
        // is 204.
        Assert.Equal(HttpStatusCode.NoContent, (await admin.PostAsync("/Roles/AssignPermissions", Form(offered.Select(x => ("grantedPermissions", x.Groups[1].Value)).Prepend(("roleId", role)).ToArray()))).StatusCode);
        // CreateWithNoSave answers the condition as a model without storing it; its raw JSON
        // becomes the serialized object of the conditional group's only condition.
        var condition = await PostJsonAsync(admin, "/UserConditionDefinitions/CreateWithNoSave",
            ("Type", "Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions.UserHasRoleConditionParamsVM"), ("Name", "FK has sync reader role"), ("Operator", "IN"), ("RoleIds", role));
        Assert.True((await PostJsonAsync(admin, "/UserConditionalGroups/Create", ("Name", "FK sync readers"), ("CheckMode", "0"), ("Module", "0"),
            ("ConditionDefinitionForManipulationList[0].Name", "FK has sync reader role"), ("ConditionDefinitionForManipulationList[0].SerializedObject", condition.GetProperty("model").GetRawText()))).GetProperty("success").GetBoolean());
        // The conditional group's id is read from its grid by name.
        var group = (await RowsAsync(admin, "/UserConditionalGroups/All")).Single(x => x.GetProperty("Name").GetString() == "FK sync readers").GetProperty("Id").GetString()!;
        // The data access group's reply is not checked; its id is read from the grid below.
        await PostJsonAsync(admin, "/UserConditionalDataAccessGroups/Create", ("Name", "FK organizations read"), ("AccessLevel", "3"), ("UserConditionalGroupId", group));
        var dataAccess = (await RowsAsync(admin, "/UserConditionalDataAccessGroups/All")).Single(x => x.GetProperty("Name").GetString() == "FK organizations read").GetProperty("Id").GetString()!;
        // AnyType true makes the access level cover organizations of every type.
        Assert.True((await PostJsonAsync(admin, "/UserConditionalDataAccessLevels/Create", ("Type", "Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel.OrganizationWithTypeDataAccessLevelParamsVM"),
            ("UserConditionalDataAccessGroupId", dataAccess), ("Name", "FK every organization"), ("AccessLevel", "3"), ("Params.AnyType", "true"))).GetProperty("success").GetBoolean());
        // The new login gets the role the condition tests for.
        await CreateLoginAsync(admin, "fk.syncreader", role);
        using var reader = console.CreateBrowser();
        // A fresh browser, not sharing the admin's sign-in, opens the login page and signs in as
        // the new login; a redirect means the sign-in was accepted.
        var (_, signIn) = await WebConsoleTests.FollowAsync(reader, await reader.GetAsync("/Accounts/Login"));
        Assert.Equal(HttpStatusCode.Redirect, (await WebConsoleTests.SignInAsync(reader, signIn, "fk.syncreader", Password)).StatusCode);

        // Synchronizing changes the organization's persons, which its read access does not allow: no run is made.
        await PostJsonAsync(reader, $"/Organizations/SynchronizeUsers?adSynchronizationConfigurationId={configuration}&organizationUnitId={organization}");
        // No log row for this configuration means the request made no run.
        Assert.DoesNotContain(await RowsAsync(admin, "/DirectoryServiceSynchronizationLogs/All"), x => x.GetProperty("DirectoryServiceSynchronizationConfigurationName").GetString() == "FK read-only sync");
    }

    [Fact]
    public async Task DirectorySynchronization_WithTheITMSwitchesTickedOnItsForm_DeliversItsQueuedItemsToTheITMServer_AndRefusesAFormWithoutOU()
    {
        using var ldap = LdapServer.Start();
        ldap.Modify(GroupsLdif);
        using var admin = await console.CreateSignedInBrowserAsync();
        // The form's advanced options: the four ITM switches, ticked, are stored and shown again on Edit.
        string[] switches = ["Config.AdvancedOptions.ITMAutomaticCreationOrUpdatingOUs", "Config.AdvancedOptions.ITMAutomaticCreationOrUpdatingPersons",
            "Config.AdvancedOptions.ITMAutomaticCreationOrUpdatingDomainPCs", "Config.AdvancedOptions.ITMAutomaticCreationOrUpdatingUserGroups"];
        // The four switches are posted ticked as extra fields of the helper's create form.
        var (_, organization, configuration) = await CreateGroupSynchronizationAsync(admin, ldap, "FK ITM sync", [.. switches.Select(x => (x, "true"))]);
        var edit = await admin.GetStringAsync($"/ActiveDirectorySynchronizationConfigurations/Edit?id={configuration}");
        // Each switch must be an input whose first attribute is checked="checked"; the names are
        // regex-escaped because of their dots.
        Assert.All(switches, x => Assert.Matches($"<input checked=\"checked\"[^>]*name=\"{Regex.Escape(x)}\"", edit));
        // Posted without an OU, the form is refused with the controller's message.
        var noOU = await PostJsonAsync(admin, "/ActiveDirectorySynchronizationConfigurations/Edit", FormFields(edit, "Config.", ("Config.IncludedOUs", "")));
        // The refusal comes back as success false.
        Assert.False(noOU.GetProperty("success").GetBoolean());
        // The message arrives inside the re-rendered form under 'html'.
        Assert.Contains("No filters selected!", noOU.GetProperty("html").GetString());

        // The ITM (Helix) server: a loopback listener that keeps each request body.
        using var itm = new HttpListener();
        // Binding a TcpListener to port 0 lets the system choose a free port; stopping it at once
        // frees the port for HttpListener.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        itm.Prefixes.Add($"http://127.0.0.1:{port}/");
        itm.Start();
        var bodies = new List<string>();
        // The loop runs on the thread pool while the listener listens; each request's body is kept
        // and answered with the bytes 'RE=0;' before the response is closed.
        _ = Task.Run(async () =>
        {
            while (itm.IsListening)
            {
                var request = await itm.GetContextAsync();
                var body = await new StreamReader(request.Request.InputStream).ReadToEndAsync();
                // bodies is locked because this loop and the assertions below run on different
                // threads.
                lock (bodies) bodies.Add(body);
                await request.Response.OutputStream.WriteAsync("RE=0;"u8.ToArray());
                request.Response.Close();
            }
        });
        // SetITMAddressAsync loads the General settings model through ConfigurationsController,
        // sets HelixApiURL and posts the whole model back.
        async Task SetITMAddressAsync(string address) => await console.CallAsync<WebConsole::Pelbefen.Web.Console.Controllers.ConfigurationsController, IActionResult>(async c =>
        {
            var form = (WebConsole::Pelbefen.Web.Console.Models.Settings.GeneralConfigurationVM)Assert.IsType<ViewResult>(await c.General()).Model!;
            form.HelixApiURL = address;
            return await c.General(form);
        });
        // The address points at the listener before the synchronization and queue pass below.
        await SetITMAddressAsync($"http://127.0.0.1:{port}/");
        try
        {
            // The synchronize request must answer true before the queue is run.
            Assert.True((await PostJsonAsync(admin, $"/Organizations/SynchronizeUsers?adSynchronizationConfigurationId={configuration}&organizationUnitId={organization}")).GetBoolean());
            // One pass of the rule-action queue, as its background service runs it, delivers each queued item through its ITM action.
            await console.Api.Services.GetRequiredService<Pelbefen.BusinessLogic.Services.HelpDesk.Rules.RuleActionQueueExecuter>().DoWorkAsync(CancellationToken.None, new IntegrationsConsoleTests.OnePassHost());
            lock (bodies)
            {
                // Every body starts with 'FC=IntegrationAction;'; the four checks below then find
                // one action each, carrying the unit's DN, Mary, the computer and both group
                // names.
                Assert.All(bodies, x => Assert.StartsWith("FC=IntegrationAction;", x));
                Assert.Contains(bodies, x => x.Contains("\"Action\":\"UnitAddOrUpdate\"") && x.Contains("ou=People,dc=fk,dc=test"));
                Assert.Contains(bodies, x => x.Contains("\"Action\":\"ResourceAddOrUpdate\"") && x.Contains("Mary"));
                Assert.Contains(bodies, x => x.Contains("\"Action\":\"DomainPCAddOrUpdate\"") && x.Contains("FK-PC-01"));
                Assert.Contains(bodies, x => x.Contains("\"Action\":\"UserGroupAddOrUpdate\"") && x.Contains("FK Helpdesk") && x.Contains("FK Admins"));
            }
        }
        finally
        {
            // The address is cleared in finally so later tests in the shared fixture do not send
            // to this listener once it is disposed.
            await SetITMAddressAsync("");
        }
    }

    [Fact]
    public async Task DirectorySynchronization_WithAnOURowWhoseRoleIsLeftUnchosen_IsSaved()
    {
        // The helper itself asserts that the save succeeded, so this test needs no assertion of
        // its own.
        using var ldap = LdapServer.Start();
        using var admin = await console.CreateSignedInBrowserAsync();
        // A row added to the OU/role grid, its OU picked and its role left empty as the grid adds it.
        await CreateGroupSynchronizationAsync(admin, ldap, "FK OU role sync",
            ("Config.AdvancedOptions.OUsUserRole[0].OuId", $"ou=People,{LdapServer.Suffix}"), ("Config.AdvancedOptions.OUsUserRole[0].UserRoleId", ""));
    }

    [Fact]
    public async Task MobileDevicePolicyApplicationPicker_AFailedPost_AnswersItsForm_BehindTheLicenceCheck()
    {
        // Model binding refuses an application id that is no Guid.
        var refused = JsonSerializer.SerializeToElement(Assert.IsType<JsonResult>(await console.CallAsync<PoliciesController, IActionResult>(c =>
        {
            // A ModelState error is added before the call, as model binding would add it for an
            // application id that is no Guid.
            c.ModelState.AddModelError("Id", "The value 'none' is not valid for Id.");
            // The VM passed is empty; only the model state makes the post fail.
            return c.SelectApplication(new WebConsole::Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies.SelectApplicationVM());
        })).Value);
        Assert.False(refused.GetProperty("Succeed").GetBoolean());
        // The form comes back re-rendered under its id.
        Assert.Contains("id=\"selectApplicationForm\"", refused.GetProperty("Html").GetString());
        // The message is HTML-encoded, its apostrophes written as &#x27;.
        Assert.Contains("The value &#x27;none&#x27; is not valid for Id.", refused.GetProperty("Html").GetString());
    }

    [Fact]
    public async Task MobileDevicePolicy_KeepsItsWipeThreshold_OnItsEditForm_BehindTheLicenceCheck()
    {
        var policy = (PolicyVM)Assert.IsType<PartialViewResult>(await console.CallAsync<PoliciesController, IActionResult>(c => Task.FromResult(c.Create()))).Model!;
        policy.Name = "KL wipe policy";
        // The threshold is set on the fresh model before the create.
        policy.PasswordPolicyParams.maxFailedAttemptsForWipe = 10;
        Assert.True(Success(await console.CallAsync<PoliciesController, IActionResult>(c => c.Create(policy))));
        var id = (await Rows<PolicyRowVM>(await console.CallAsync<PoliciesController, JsonResult>(c => c.All(new DataSourceRequest())))).Single(x => x.Name == "KL wipe policy").Id!.Value;
        var edit = (PolicyVM)Assert.IsType<PartialViewResult>(await console.CallAsync<PoliciesController, IActionResult>(c => c.Edit(id))).Model!;
        // Edit reloads the stored policy, so reading 10 back shows the threshold survived both
        // save and load.
        Assert.Equal(10, edit.PasswordPolicyParams.maxFailedAttemptsForWipe);
    }

    /// <summary>A third person and two groups (objectClass group, a global security groupType as Active Directory gives every group) of two members each, Anna Smith in both.</summary>
    private static readonly string GroupsLdif = $"""
        dn: cn=Mary Major,ou=People,{LdapServer.Suffix}
        changetype: add
        objectClass: user
        objectCategory: person
        objectGUID:: {Convert.ToBase64String(Guid.Parse("55555555-5555-5555-5555-555555555555").ToByteArray())}
        cn: Mary Major
        name: Mary Major
        uid: mmajor
        sAMAccountName: mmajor
        givenName: Mary
        sn: Major
        mail: mmajor@fk.test

        dn: cn=FK Helpdesk,ou=People,{LdapServer.Suffix}
        changetype: add
        objectClass: group
        objectCategory: group
        objectGUID:: {Convert.ToBase64String(Guid.Parse("66666666-6666-6666-6666-666666666666").ToByteArray())}
        cn: FK Helpdesk
        name: FK Helpdesk
        description: Front desk staff
        groupType: -2147483646
        member: cn=John Doe,ou=People,{LdapServer.Suffix}
        member: cn=Anna Smith,ou=People,{LdapServer.Suffix}

        dn: cn=FK Admins,ou=People,{LdapServer.Suffix}
        changetype: add
        objectClass: group
        objectCategory: group
        objectGUID:: {Convert.ToBase64String(Guid.Parse("77777777-7777-7777-7777-777777777777").ToByteArray())}
        cn: FK Admins
        name: FK Admins
        description: Administrators
        groupType: -2147483646
        member: cn=Anna Smith,ou=People,{LdapServer.Suffix}
        member: cn=Mary Major,ou=People,{LdapServer.Suffix}

        """;

    /// <summary>
    /// A domain controller for the directory, an organization, and a synchronization of ou=People made through its form with user groups ticked
    /// and the group mappings cn → UserGroup.Name, description → UserGroup.Description (rows added as the grid's "Add new value" does).
    /// </summary>
    private async Task<(Guid DomainController, string Organization, string Configuration)> CreateGroupSynchronizationAsync(HttpClient admin, LdapServer ldap, string name, params (string Name, string Value)[] more)
    {
        // The domain controller takes the caller's name, so each caller gets its own controller
        // for its slapd.
        Assert.True((await PostJsonAsync(admin, "/DomainControllers/Create", ("DomainController.Name", name), ("DomainController.DataSource", "0"),
            ("DomainController.DomainControllerAddress", "127.0.0.1"), ("DomainController.Port", ldap.Port.ToString()), ("DomainController.Username", LdapServer.Admin),
            ("DomainController.Password", LdapServer.Password), ("DomainController.BaseDN", LdapServer.Suffix))).GetProperty("isValid").GetBoolean());
        // The controller's id is read from the grid by that name.
        var domainController = (await RowsAsync(admin, "/DomainControllers/All")).Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;
        // The tenant id comes from the login page's hidden DralaDexId field, as in the directory
        // test above.
        var tenant = Regex.Match(await console.CreateBrowser().GetStringAsync("/Accounts/Login"), "name=\"DralaDexId\"[^>]*value=\"([^\"]*)\"").Groups[1].Value;
        string organizationType;
        // The first organization type is read through a short-lived context of that tenant.
        using (var scope = console.Api.Services.CreateScope())
        using (var context = scope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(Guid.Parse(tenant)))
            organizationType = (await context.OrganizationTypesRepository.GetAllAsync()).Data.First().Id.ToString();
        // The organization is named after the caller; localId is its id.
        var organization = (await PostJsonAsync(admin, "/Organizations/Create", ("Name", name + " organization"), ("OrganizationTypeId", organizationType), ("ImageUpload.DralaDexId", tenant)))
            .GetProperty("localId").GetString()!;

        var form = await admin.GetStringAsync("/ActiveDirectorySynchronizationConfigurations/Create");
        // The four added rows start at the count of DomainField inputs the form already has, the
        // next free index.
        var row = Regex.Matches(form, "name=\"Config\\.FieldMapping\\[(\\d+)\\]\\.DomainField\"").Count;
        (string Name, string Value)[] chosen = [("Config.Name", name), ("Config.IncludedOUs", $"ou=People,{LdapServer.Suffix}"), ("Config.DomainControllerId", domainController),
            ("Config.OrganizationId", organization), ("Config.ObjectsSynchronize.SynchronizeUserGroups", "true"),
            ($"Config.FieldMapping[{row}].DirectoryServiceField", "ou"), ($"Config.FieldMapping[{row}].DomainField", "OrganizationalUnit.Name"),
            ($"Config.FieldMapping[{row + 1}].DirectoryServiceField", "cn"), ($"Config.FieldMapping[{row + 1}].DomainField", "Workstation.Name"),
            ($"Config.FieldMapping[{row + 2}].DirectoryServiceField", "cn"), ($"Config.FieldMapping[{row + 2}].DomainField", "UserGroup.Name"),
            ($"Config.FieldMapping[{row + 3}].DirectoryServiceField", "description"), ($"Config.FieldMapping[{row + 3}].DomainField", "UserGroup.Description"),
            .. Enumerable.Range(row, 4).SelectMany(i => new[] { ($"Config.FieldMapping[{i}].DataType", "0"), ($"Config.FieldMapping[{i}].ObjectType", "0") }), .. more];
        // Range(row, 4) gives each added row DataType and ObjectType 0, and 'more' comes last, so
        // callers can add fields such as the ITM switches or an OU/role row.
        var saved = await PostJsonAsync(admin, "/ActiveDirectorySynchronizationConfigurations/Create", FormFields(form, "Config.", chosen));
        // The raw reply is the failure message if the save is refused.
        Assert.True(saved.GetProperty("success").GetBoolean(), saved.GetRawText());
        var configuration = (await RowsAsync(admin, "/ActiveDirectorySynchronizationConfigurations/All")).Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;
        // The domain controller id is returned as a Guid, the organization and configuration ids
        // as the strings the console gave.
        return (Guid.Parse(domainController), organization, configuration);
    }

    /// <summary>The fields a form posts back as it stands (checked boxes, selected options), with the chosen ones put in.</summary>
    private static (string Name, string Value)[] FormFields(string form, string prefix, params (string Name, string Value)[] chosen) =>
        Regex.Matches(form, "<input ([^>]*)>").Select(x => x.Groups[1].Value)
            .Where(x => !x.Contains("type=\"checkbox\"") || x.Contains("checked"))
            .Select(x => (Name: Regex.Match(x, "name=\"([^\"]*)\"").Groups[1].Value, Value: WebUtility.HtmlDecode(Regex.Match(x, "value=\"([^\"]*)\"").Groups[1].Value)))
            .Concat(Regex.Matches(form, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline)
                .Select(x => (Name: x.Groups[1].Value, Value: Regex.Match(Regex.Match(x.Groups[2].Value, "<option[^>]*selected[^>]*>").Value, "value=\"([^\"]*)\"").Groups[1].Value)))
            .Where(x => x.Name.StartsWith(prefix) && !chosen.Any(c => c.Name == x.Name))
            .Concat(chosen).ToArray();

    /// <summary>
    /// Serializing Value to a JsonElement lets 'success' be read whatever type the controller
    /// returned; GetProperty throws if the reply has no such property.
    /// </summary>
    private static bool Success(IActionResult result) => JsonSerializer.SerializeToElement(Assert.IsType<JsonResult>(result).Value).GetProperty("success").GetBoolean();

    /// <summary>
    /// Data is cast to a sequence of objects; rows that already are T are kept, others are
    /// round-tripped through JSON into T, so JsonElement callers get each row's serialized form.
    /// The list is complete before returning; Task.FromResult only lets callers await it.
    /// </summary>
    private static Task<List<T>> Rows<T>(JsonResult result) => Task.FromResult(((IEnumerable<object>)((DataSourceResult)result.Value!).Data).Select(x => x is T t ? t : JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(x))!).ToList());

    /// <summary>A device stored as a registered Android agent (registering one needs free licence slots, which no licence gives here).</summary>
    private async Task<Guid> AddAndroidAgentAsync(string name, string? fcmToken = null)
    {
        // The agent is written straight into the default tenant's database.
        using var scope = console.Api.Services.CreateScope();
        using var context = scope.ServiceProvider.GetRequiredService<DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync());
        // The Android agent type is found by system code, with a random asset id; the .Value
        // throws if no such type exists.
        var agent = new Pelbefen.Domain.Entities.AgentsInventory.Agent
        {
            IsActive = true, Name = name, FCMToken = fcmToken, CreatedDate = DateTime.UtcNow, LastSeenDate = DateTime.UtcNow, AssetId = Guid.NewGuid(),
            AgentTypeId = (await context.AgentTypeRepository.GetAgentTypeIdBySystemCode(Pelbefen.Shared.SystemTypeCode.AgentTypeAndroid)).Value,
        };
        await context.AgentRepository.AddAsync(agent);
        await context.CommitAsync();
        // The id is read after the commit.
        return agent.Id;
    }

    /// <summary>
    /// An OpenLDAP server (Debian's slapd) on a free loopback port, filled with one unit and two persons. Its schema adds the
    /// directory attributes the synchronization reads (objectCategory, objectGUID, sAMAccountName, name).
    /// </summary>
    private sealed class LdapServer : IDisposable
    {
        /// <summary>
        /// Suffix, the admin DN and its password are shared by slapd.conf, the seeded LDIF and
        /// every client bind.
        /// </summary>
        public const string Suffix = "dc=fk,dc=test";
        public const string Admin = "cn=admin,dc=fk,dc=test";
        public const string Password = "secret";
        /// <summary>
        /// Temporary directory holding the config, schema, database and change files; deleted on
        /// Dispose.
        /// </summary>
        private readonly string directory;
        /// <summary>
        /// The running slapd, killed on Dispose.
        /// </summary>
        private readonly Process process;
        /// <summary>
        /// The loopback port slapd serves on.
        /// </summary>
        public int Port { get; }

        private LdapServer(string directory, Process process, int port)
        {
            this.directory = directory;
            this.process = process;
            Port = port;
        }

        public static LdapServer Start()
        {
            // The test fails with a setup message when slapd is not installed, rather than with a
            // process error.
            Assert.True(File.Exists("/usr/sbin/slapd"), "slapd (Debian packages slapd and ldap-utils) is needed for the directory synchronization test");
            // Each server gets a temporary directory of its own, so two servers never share files.
            var directory = Directory.CreateTempSubdirectory("fk-ldap-").FullName;
            Directory.CreateDirectory(Path.Combine(directory, "db"));
            // The schema file declares the extra attributes and the user, directoryObject and
            // group classes the seeded entries and GroupsLdif use; the closing quotes' column sets
            // how much indentation the raw string strips.
            File.WriteAllText(Path.Combine(directory, "directory.schema"), """
                attributetype ( 1.3.6.1.4.1.55555.1.1 NAME 'objectCategory' EQUALITY caseIgnoreMatch SYNTAX 1.3.6.1.4.1.1466.115.121.1.15 SINGLE-VALUE )
                attributetype ( 1.3.6.1.4.1.55555.1.2 NAME 'objectGUID' EQUALITY octetStringMatch SYNTAX 1.3.6.1.4.1.1466.115.121.1.40 SINGLE-VALUE )
                attributetype ( 1.3.6.1.4.1.55555.1.3 NAME 'sAMAccountName' EQUALITY caseIgnoreMatch SYNTAX 1.3.6.1.4.1.1466.115.121.1.15 SINGLE-VALUE )
                objectclass ( 1.3.6.1.4.1.55555.2.1 NAME 'user' SUP inetOrgPerson STRUCTURAL MAY ( objectCategory $ objectGUID $ sAMAccountName $ name ) )
                objectclass ( 1.3.6.1.4.1.55555.2.2 NAME 'directoryObject' AUXILIARY MAY ( objectCategory $ objectGUID $ name ) )
                attributetype ( 1.3.6.1.4.1.55555.1.4 NAME 'groupType' EQUALITY integerMatch SYNTAX 1.3.6.1.4.1.1466.115.121.1.27 SINGLE-VALUE )
                objectclass ( 1.3.6.1.4.1.55555.2.3 NAME 'group' SUP groupOfNames STRUCTURAL MAY ( objectCategory $ objectGUID $ sAMAccountName $ name $ groupType ) )
                """);
            // slapd.conf is the configuration both slapadd and slapd read.
            var config = Path.Combine(directory, "slapd.conf");
            // It loads the stock schemas and this one and serves a single mdb database at the
            // suffix, with the admin as root DN and password.
            File.WriteAllText(config, $"""
                include /etc/ldap/schema/core.schema
                include /etc/ldap/schema/cosine.schema
                include /etc/ldap/schema/inetorgperson.schema
                include {directory}/directory.schema
                pidfile {directory}/slapd.pid
                modulepath /usr/lib/ldap
                moduleload back_mdb
                database mdb
                suffix "{Suffix}"
                rootdn "{Admin}"
                rootpw {Password}
                directory {directory}/db
                """);
            // This local Guid hides System.Guid inside Start, hence System.Guid in full; it
            // base64-encodes the Guid's bytes for the '::' form LDIF uses for binary values.
            static string Guid(string value) => Convert.ToBase64String(System.Guid.Parse(value).ToByteArray());
            // Person builds one user entry under ou=People, its uid also used as the account name
            // and the mail's local part, ending with a blank line.
            static string Person(string cn, string uid, string given, string sn, string guid) => $"""
                dn: cn={cn},ou=People,{Suffix}
                objectClass: user
                objectCategory: person
                objectGUID:: {Guid(guid)}
                cn: {cn}
                name: {cn}
                uid: {uid}
                sAMAccountName: {uid}
                givenName: {given}
                sn: {sn}
                mail: {uid}@fk.test

                """;
            // data.ldif holds the suffix entry, the People unit, both persons and the computer.
            var data = Path.Combine(directory, "data.ldif");
            // LDIF entries must be separated by blank lines, which the extra '\n\n' between the
            // joined strings provide.
            File.WriteAllText(data, $"""
                dn: {Suffix}
                objectClass: dcObject
                objectClass: organization
                o: FK
                dc: fk

                dn: ou=People,{Suffix}
                objectClass: organizationalUnit
                objectClass: directoryObject
                objectCategory: organizationalUnit
                objectGUID:: {Guid("11111111-1111-1111-1111-111111111111")}
                ou: People
                name: People

                """ + "\n\n" + Person("John Doe", "jdoe", "John", "Doe", "22222222-2222-2222-2222-222222222222")
                + "\n\n" + Person("Anna Smith", "asmith", "Anna", "Smith", "33333333-3333-3333-3333-333333333333") + "\n\n" + $"""
                dn: cn=FK-PC-01,ou=People,{Suffix}
                objectClass: device
                objectClass: directoryObject
                objectCategory: computer
                objectGUID:: {Guid("44444444-4444-4444-4444-444444444444")}
                cn: FK-PC-01
                name: FK-PC-01
                description: Front desk PC

                """);
            // slapadd loads the LDIF into the database offline, before slapd starts.
            Run("/usr/sbin/slapadd", $"-f {config} -l {data}");

            // Binding to port 0 and stopping again picks a free loopback port for slapd.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // -d 0 keeps slapd in the foreground so the Process is the server itself, and -h binds
            // it to loopback on the chosen port.
            var process = Process.Start(new ProcessStartInfo("/usr/sbin/slapd", $"-d 0 -f {config} -h ldap://127.0.0.1:{port}/") { RedirectStandardError = true })!;
            // The port is probed up to 50 times, 100 ms apart, about five seconds, until a TCP
            // connection succeeds; the loop ends without error if none does.
            for (var i = 0; i < 50; i++)
            {
                try { using var probe = new TcpClient("127.0.0.1", port); break; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            // The server object takes ownership of the directory and process for Dispose.
            return new LdapServer(directory, process, port);
        }

        /// <summary>Applies an LDIF change to the running directory (ldapmodify, Debian package ldap-utils).</summary>
        public void Modify(string ldif)
        {
            // Each change overwrites the same file.
            var file = Path.Combine(directory, "change.ldif");
            File.WriteAllText(file, ldif);
            // -x makes a simple bind as the admin with its password.
            Run("/usr/bin/ldapmodify", $"-x -H ldap://127.0.0.1:{Port}/ -D {Admin} -w {Password} -f {file}");
        }

        private static void Run(string file, string arguments)
        {
            // Both output streams are redirected; stderr becomes the failure message when the exit
            // code is not 0.
            using var run = Process.Start(new ProcessStartInfo(file, arguments) { RedirectStandardError = true, RedirectStandardOutput = true })!;
            run.WaitForExit();
            Assert.True(run.ExitCode == 0, run.StandardError.ReadToEnd());
        }

        public void Dispose()
        {
            // Kill and then WaitForExit ensure slapd is gone before its database directory is
            // deleted.
            process.Kill();
            process.WaitForExit();
            // The recursive delete removes the database and every file written for this server.
            Directory.Delete(directory, true);
        }
    }
}
