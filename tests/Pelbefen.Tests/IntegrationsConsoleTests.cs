/*
 * Exercises the console's integrations through a signed-in browser client, and in places by
 * calling controllers or back-end services from the fixture: AI prompts, Jira, Redmine, the
 * language-model settings and chatbot, queued rule actions, tax-number lookup, tenant licences and
 * OAuth sign-in. Each outside server is an HttpListener on a loopback port from FreePort,
 * answering fixed JSON or XML by path in a background loop until the listener is disposed. Queued
 * rule actions run when a test calls RuleActionQueueExecuter.DoWorkAsync with an OnePassHost. All
 * tests share the fixture's console and database, so rows are found by distinctive names.
 */
extern alias WebConsole;

using System.Net;
using System.Net.Http.Headers;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Pelbefen.Web.ApiClient.Client;
using Microsoft.AspNetCore.Mvc;
using WebConsole::Pelbefen.Web.Console.Controllers;
using WebConsole::Pelbefen.Web.Console.Models.Account;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>
/// AI prompt definitions, Jira through its configured server (a listener on loopback answers for it)
/// and tenants, done as the console and its service account do them.
/// </summary>
[Collection("Web programs")]
public class IntegrationsConsoleTests
{
    /// <summary>
    /// xUnit hands every class of the "Web programs" collection the same fixture instance, so
    /// settings a test posts (Jira address, model endpoint, register key) stay in the console's
    /// database for the tests that run after it; rules a test creates are deactivated in finally
    /// blocks for the same reason.
    /// </summary>
    private readonly WebConsoleFixture console;

    public IntegrationsConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task AIPromptDefinition_IsCreatedEditedAndRemoved_InTheConsole()
    {
        using var browser = await console.CreateSignedInBrowserAsync();

        // The first address is the page holding the form and the second the address it is posted
        // to; the prompt text keeps %IssueDescription% as literal characters, and the answer's
        // Success flag must be true.
        var created = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/AIPromptDefinitions/Create", "/AIPromptDefinitions/Create",
            new() { ["ShortcutText"] = "Summarize BL", ["Text"] = "Summarize '%IssueDescription%'", ["ShortcutIcon"] = "fa-robot" });
        Assert.Equal(true, created["Success"]?.Value<bool>());
        // The grid list is read whole and the new row found by its shortcut text; Single fails the
        // test if that text appears on more than one row, for instance one left by an earlier run.
        var id = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/AIPromptDefinitions/All")).Single(x => (string?)x["ShortcutText"] == "Summarize BL")["Id"]!.ToString();

        // Only Text is posted for the edit; the check that follows reads the row back under the
        // same id, so an edit that added a row instead of changing this one would fail it.
        await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/AIPromptDefinitions/Edit?id={id}", "/AIPromptDefinitions/Edit", new() { ["Text"] = "Summarize briefly" });
        Assert.Equal("Summarize briefly", (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/AIPromptDefinitions/All")).Single(x => x["Id"]!.ToString() == id)["Text"]!.ToString());

        // Remove is reached with a GET and answers 204 No Content; the list read after it must no
        // longer hold the id.
        Assert.Equal(HttpStatusCode.NoContent, (await browser.GetAsync($"/AIPromptDefinitions/Remove?id={id}")).StatusCode);
        Assert.DoesNotContain(await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/AIPromptDefinitions/All"), x => x["Id"]!.ToString() == id);
    }

    [Fact]
    public async Task JiraProjects_AreReadFromTheConfiguredJiraServer_WithItsCredentials()
    {
        // This listener answers as the configured Jira server; the using disposes it when the test
        // ends, which stops the loop below.
        using var jira = new HttpListener();
        var port = FreePort();
        jira.Prefixes.Add($"http://127.0.0.1:{port}/");
        jira.Start();
        // Set by the listener loop on each request it serves, so after the console calls below it
        // holds the Authorization header of the last request the listener received.
        string? authorization = null;
        // The loop task is discarded, so a failure inside it does not fail the test by itself and
        // shows only through the console answers asserted below.
        _ = Task.Run(async () =>
        {
            while (jira.IsListening)
            {
                var context = await jira.GetContextAsync();
                authorization = context.Request.Headers["Authorization"];
                // The project list path answers one project (id 10001, key BL, name Blue line);
                // every other path answers an empty JSON array, so further lists the console may
                // ask for come back empty.
                var body = context.Request.Url!.AbsolutePath switch
                {
                    "/rest/api/2/project" => "[{\"id\":\"10001\",\"key\":\"BL\",\"name\":\"Blue line\"}]",
                    _ => "[]",
                };
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes);
                // Close ends the response and sends it; the loop then waits for the next request.
                context.Response.Close();
            }
        });

        using var browser = await console.CreateSignedInBrowserAsync();
        // The Jira settings form posts to Configurations/Jira; Jira/GetAllProjects is the list the Jira screens load.
        await browser.PostAsync("/Configurations/Jira", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["JiraApiBaseUrl"] = $"http://127.0.0.1:{port}", ["JiraApiUsername"] = "jira-user", ["JiraApiPassword"] = "jira-secret", ["IsJiraCloud"] = "false",
        }));
        // The list reaches the console's Jira screen as items with Text and Value; for the one
        // project answered above that gives Text "Blue line" and Value "10001", the Jira id rather
        // than the key.
        var projects = JArray.Parse(await browser.GetStringAsync("/Jira/GetAllProjects"));

        var project = Assert.Single(projects);
        Assert.Equal(("Blue line", "10001"), (project["Text"]!.ToString(), project["Value"]!.ToString()));
        // Priorities and statuses are read from stored rows, which the "[Jira] Synchronize data" action stores (JiraSynchronizeData test below).
        Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("jira-user:jira-secret")), authorization);
    }

    [Fact]
    public async Task ChatGPTAndTheChatbot_AskTheConfiguredLocalModel_AndShowItsAnswer()
    {
        // The model listener answers every request with this sentence; the using on the next line
        // disposes it when the test ends, and prompts records each request the console makes to
        // it.
        var (model, port, prompts) = StartModel("Restart the print spooler.");
        using var _ = model;

        using var browser = await console.CreateSignedInBrowserAsync();
        // The AI settings form: a local (OpenAI-compatible) model at the listener's address.
        await browser.PostAsync("/Configurations/ChatGPT_General", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["APIEnabled"] = "true", ["ChatbotEnabled"] = "true", ["ProviderRaw"] = "Local", ["ModelName"] = "kl-model", ["Endpoint"] = $"http://127.0.0.1:{port}/v1",
        }));

        // Json sends the message and CommandType 0 as a JSON body; the console's reply carries the
        // model's text in responseMessage, which must be the fixed answer the listener returns.
        var answer = JObject.Parse(await (await browser.PostAsync("/ChatGPT/SendMessage", Json(new { Message = "The printer is jammed", CommandType = 0 }))).Content.ReadAsStringAsync());
        Assert.Equal("Restart the print spooler.", answer["responseMessage"]!.ToString());
        // Each recorded prompt is the request path, a space, then the body, so the path is matched
        // with StartsWith and the body with Contains: the user's text and the configured model
        // name must both reach the chat-completions path.
        Assert.Contains(prompts, x => x.StartsWith("/v1/chat/completions") && x.Contains("The printer is jammed") && x.Contains("kl-model"));

        // The chatbot takes a plain form post under a session id in the query; its JSON answer has
        // a lower-case success flag and the reply text under data.Text.
        var chat = JObject.Parse(await (await browser.PostAsync("/Chatbot/PostMessage?sessionId=kl-1", new FormUrlEncodedContent(new Dictionary<string, string> { ["Text"] = "How do I reset my password?" }))).Content.ReadAsStringAsync());
        Assert.Equal(true, chat["success"]?.Value<bool>());
        Assert.Equal("Restart the print spooler.", chat["data"]!["Text"]!.ToString());
        // No value the test posts contains ITSM, so that text comes from the chatbot's own prompt
        // around the user's question.
        Assert.Contains(prompts, x => x.Contains("How do I reset my password?") && x.Contains("ITSM"));
    }

    [Fact]
    public async Task AISetIssueCategory_RuleAction_IsQueuedUnderItsOwnCode_AndSetsTheCategoryTheModelAnswers()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var categoryA = await RulesKnowledgeBaseConsoleTests.CreateIssueCategoryAsync(browser, "AI A");
        var categoryB = await RulesKnowledgeBaseConsoleTests.CreateIssueCategoryAsync(browser, "AI B");
        // The model's answer is set below to category B's name as the grid shows it
        // (NameTranslated), read back here by B's id.
        var nameB = (await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/IssueCategories/All")).Single(x => x["Id"]!.ToString() == categoryB)["NameTranslated"]!.ToString();
        // The listener is started only after category B exists, since its fixed answer is B's
        // name.
        var (model, port, prompts) = StartModel(nameB);
        using var _ = model;
        // The form posts the API switch and the local provider at the listener's address;
        // ChatbotEnabled is not among its fields this time.
        await browser.PostAsync("/Configurations/ChatGPT_General", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["APIEnabled"] = "true", ["ProviderRaw"] = "Local", ["ModelName"] = "kl-model", ["Endpoint"] = $"http://127.0.0.1:{port}/v1",
        }));
        // The event list is posted as an empty form with module and business object 0 in the
        // query; the rule's trigger is the event whose Code is 66.
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0&businessObject=0", new FormUrlEncodedContent(new Dictionary<string, string>()))).Content.ReadAsStringAsync());
        var rule = (await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "AI category rule", ["TriggeringEventId"] = events.Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString(), ["IsActive"] = "true" }))["Id"]!.ToString();
        // The first six hex digits of a new Guid make the phrase distinct, so the CONTAINS
        // condition below matches the subjects of the two issues this test creates and, in
        // practice, no others.
        var phrase = "aicat" + Guid.NewGuid().ToString("N")[..6];
        // The finally block deactivates the rule even when an assertion fails, since the fixture's
        // database outlives this test and the rule would otherwise stay active for every later
        // test.
        try
        {
            // The query names the condition type, the rule and checkOnTrue; the form fields make
            // it test that the subject CONTAINS the phrase.
            await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=5&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create",
                new() { ["Name"] = "Subject names the phrase", ["Operator"] = "CONTAINS", ["SearchedPhrase"] = phrase });
            // The rule has just this one condition, so Assert.Single both checks that and yields
            // its id for the action.
            var condition = Assert.Single(await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}"))["Id"]!.ToString();
            // The action is attached to the rule and its condition with runOnTrue and marked
            // IsQueuable, so each matching issue puts it on the rule-action queue that the
            // executer call below drains; the answer's Succeed flag must be true.
            var action = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId=163&module=HelpDesk&runOnTrue=true&ruleId={rule}&conditionId={condition}",
                "/RuleActionDefinitions/Create", new() { ["Name"] = "Let the AI choose", ["IsQueuable"] = "true" });
            Assert.Equal(true, action["Succeed"]?.Value<bool>());
            // Two issues in category A, both with the phrase in their subjects, so the rule
            // matches twice and two actions wait on the queue.
            var issues = new[] { await RulesKnowledgeBaseConsoleTests.CreateIssueAsync(browser, categoryA, $"Printer {phrase} one"), await RulesKnowledgeBaseConsoleTests.CreateIssueAsync(browser, categoryA, $"Printer {phrase} two") };

            // The executer is taken from the API's services and run for one pass: OnePassHost lets
            // the first wait for work through and throws OperationCanceledException on the next.
            await console.Api.Services.GetRequiredService<Pelbefen.BusinessLogic.Services.HelpDesk.Rules.RuleActionQueueExecuter>().DoWorkAsync(CancellationToken.None, new OnePassHost());
            // One prompt per queued action, each holding the issue's phrase and B's name, so two
            // issues give a count of 2.
            Assert.Equal(2, prompts.Count(x => x.Contains(phrase) && x.Contains(nameB)));
            using var scope = console.Api.Services.CreateScope();
            // A data context for the default tenant reads the issues straight from the database;
            // both issues must now be in category B, the one the model named.
            using var data = scope.ServiceProvider.GetRequiredService<Pelbefen.DataAccess.Core.Context.DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync());
            foreach (var issue in issues)
                Assert.Equal(Guid.Parse(categoryB), (await data.IssueRepository.GetAsNoTrackingAsync(Guid.Parse(issue))).Data.Single().IssueCategoryId);
        }
        finally
        {
            // Runs whether or not the assertions passed; posting IsActive false through the edit
            // form leaves the rule stored but inactive.
            await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleDefinitions/Edit?id={rule}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
        }
    }

    [Fact]
    public async Task CompanyLookup_ByTaxNumber_NeedsTheGusKey_AndFailsPlainlyWhereTheRegisterCannotBeReached()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The lambda builds a new form each time it is called, so the same tax-number lookup can
        // be sent once before and once after the register key is stored.
        var lookup = () => browser.PostAsync("/CRUContracts/Autocomplete", new FormUrlEncodedContent(new Dictionary<string, string> { ["SearchMode"] = "NIP", ["Nip"] = "526-025-02-74", ["CountryCode"] = "PL" }));
        // Without the register key the lookup finds nothing: every field of the answer is empty.
        var withoutKey = JObject.Parse(await (await lookup()).Content.ReadAsStringAsync());
        // Every property of the answer must be a JSON null; Assert.All checks each one and reports
        // the first that isn't.
        Assert.All(withoutKey.Properties(), x => Assert.Equal(JTokenType.Null, x.Value.Type));

        // Storing the key through the organization settings form is what CheckIfGusAPIKeyExists
        // then reports as result true.
        await browser.PostAsync("/Configurations/Organizations", new FormUrlEncodedContent(new Dictionary<string, string> { ["GUSApiUserKey"] = "kl-gus-key" }));
        Assert.True(JObject.Parse(await browser.GetStringAsync("/Configurations/CheckIfGusAPIKeyExists"))["result"]!.Value<bool>());
        // With it the register (a fixed address in the code) is asked, which cannot be reached here: the console answers its error page.
        Assert.Equal(HttpStatusCode.InternalServerError, (await lookup()).StatusCode);
    }

    [Fact]
    public async Task JiraTransfer_OfAnIssue_IsQueuedFromItsForm_AndTheQueueCreatesTheJiraIssueAndLinksIt()
    {
        using var jira = new HttpListener();
        var port = FreePort();
        jira.Prefixes.Add($"http://127.0.0.1:{port}/");
        jira.Start();
        // Holds the body of each issue-creation POST; a concurrent queue because the listener loop
        // adds to it on another thread while the test reads it.
        var created = new System.Collections.Concurrent.ConcurrentQueue<string>();
        _ = Task.Run(async () =>
        {
            while (jira.IsListening)
            {
                var context = await jira.GetContextAsync();
                var request = context.Request.HttpMethod + " " + context.Request.Url!.AbsolutePath;
                // Only issue creation bodies are kept; the body is read before the answer is
                // written.
                if (request == "POST /rest/api/2/issue")
                    created.Enqueue(await new StreamReader(context.Request.InputStream).ReadToEndAsync());
                // Answers by method and path: the project list, the BL project with one issue
                // type, priorities, issue creation (id 10100, key BL-7) and that issue read back
                // with its project and status; anything else gets an empty array for a GET and an
                // empty object otherwise.
                var body = request switch
                {
                    "GET /rest/api/2/project" => "[{\"id\":\"10001\",\"key\":\"BL\",\"name\":\"Blue line\"}]",
                    "GET /rest/api/2/project/BL" => "{\"issueTypes\":[{\"id\":\"10000\",\"name\":\"Task\"}]}",
                    "GET /rest/api/2/priority" => "[{\"id\":\"3\",\"name\":\"Medium\"}]",
                    "POST /rest/api/2/issue" => "{\"id\":\"10100\",\"key\":\"BL-7\"}",
                    "GET /rest/api/2/issue/10100" => "{\"id\":\"10100\",\"key\":\"BL-7\",\"fields\":{\"project\":{\"key\":\"BL\"},\"status\":{\"id\":\"1\",\"name\":\"Open\"}}}",
                    _ => context.Request.HttpMethod == "GET" ? "[]" : "{}",
                };
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        });
        using var browser = await console.CreateSignedInBrowserAsync();
        await browser.PostAsync("/Configurations/Jira", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["JiraApiBaseUrl"] = $"http://127.0.0.1:{port}", ["JiraApiUsername"] = "jira-user", ["JiraApiPassword"] = "jira-secret", ["IsJiraCloud"] = "false",
        }));
        // CreateIssueAsync is a non-public static helper of ServiceDeskConsoleTests, reached by
        // reflection with the browser as its one argument; the returned task is cast to its tuple
        // of issue id, subject and person id.
        var issue = await (Task<(string Id, string Subject, string PersonId)>)typeof(ServiceDeskConsoleTests)
            .GetMethod("CreateIssueAsync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!.Invoke(null, [browser])!;

        // The transfer form queues the transfer; a second one while it waits is refused.
        var transfer = new Dictionary<string, string> { ["IssueId"] = issue.Id, ["ProjectId"] = "BL", ["IssueTypeId"] = "10000", ["JiraIssuePriorityId"] = "3" };
        // Each call posts the same transfer form again and parses the JSON answer.
        var post = async () => JObject.Parse(await (await browser.PostAsync("/Issues/JiraTransferIssue", new FormUrlEncodedContent(transfer))).Content.ReadAsStringAsync());
        Assert.True((await post())["Succeed"]!.Value<bool>());
        // Sent while the first transfer still waits on the queue, the same form is refused with
        // Succeed false.
        Assert.False((await post())["Succeed"]!.Value<bool>());

        // One pass of the rule-action queue, as its background service runs it.
        await console.Api.Services.GetRequiredService<Pelbefen.BusinessLogic.Services.HelpDesk.Rules.RuleActionQueueExecuter>().DoWorkAsync(CancellationToken.None, new OnePassHost());
        // The queue pass must have posted exactly one issue to Jira; its fields carry the chosen
        // project key, issue type id and priority id, and the summary holds the issue's subject.
        var fields = JObject.Parse(Assert.Single(created))["fields"]!;
        Assert.Equal(("BL", "10000", "3"), (fields["project"]!["key"]!.ToString(), fields["issuetype"]!["id"]!.ToString(), fields["priority"]!["id"]!.ToString()));
        Assert.Contains(issue.Subject, fields["summary"]!.ToString());
        using var scope = console.Api.Services.CreateScope();
        using var data = scope.ServiceProvider.GetRequiredService<Pelbefen.DataAccess.Core.Context.DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync());
        // The issue is read back without tracking; it must hold the id and key from the creation
        // answer (10100, BL-7).
        var stored = (await data.IssueRepository.GetAsNoTrackingAsync(Guid.Parse(issue.Id))).Data.Single();
        // No stored Jira project has the key, so the issue keeps no project link.
        Assert.Equal(("10100", "BL-7", (Guid?)null), (stored.JiraIssueId, stored.ExternalKey, stored.JiraProjectId));
    }

    [Fact]
    public async Task JiraSynchronizeData_RuleAction_StoresJirasProjectsStatusesAndPriorities_ForTheIssueConditionsAndTransfers()
    {
        using var jira = new HttpListener();
        var port = FreePort();
        jira.Prefixes.Add($"http://127.0.0.1:{port}/");
        jira.Start();
        _ = Task.Run(async () =>
        {
            while (jira.IsListening)
            {
                var context = await jira.GetContextAsync();
                // Answers by method and path: project SY with one issue type, priorities on both
                // the 2 and latest paths, statuses on latest, issue creation (id 10200, key SY-1)
                // and that issue read back with its status and priority; other paths get an empty
                // array or object as in the transfer test.
                var body = (context.Request.HttpMethod + " " + context.Request.Url!.AbsolutePath) switch
                {
                    "GET /rest/api/2/project" => "[{\"id\":\"10002\",\"key\":\"SY\",\"name\":\"Sync line\"}]",
                    "GET /rest/api/2/project/SY" => "{\"issueTypes\":[{\"id\":\"10000\",\"name\":\"Task\"}]}",
                    "GET /rest/api/2/priority" or "GET /rest/api/latest/priority" => "[{\"id\":\"3\",\"name\":\"Medium\",\"statusColor\":\"#ffd351\"}]",
                    "GET /rest/api/latest/status" => "[{\"id\":\"1\",\"name\":\"Open\"}]",
                    "POST /rest/api/2/issue" => "{\"id\":\"10200\",\"key\":\"SY-1\"}",
                    "GET /rest/api/2/issue/10200" => "{\"id\":\"10200\",\"key\":\"SY-1\",\"fields\":{\"project\":{\"key\":\"SY\"},\"status\":{\"id\":\"1\",\"name\":\"Open\"},\"priority\":{\"id\":\"3\",\"name\":\"Medium\"}}}",
                    _ => context.Request.HttpMethod == "GET" ? "[]" : "{}",
                };
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        });
        using var browser = await console.CreateSignedInBrowserAsync();
        await browser.PostAsync("/Configurations/Jira", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["JiraApiBaseUrl"] = $"http://127.0.0.1:{port}", ["JiraApiUsername"] = "jira-user", ["JiraApiPassword"] = "jira-secret", ["IsJiraCloud"] = "false",
        }));
        // A rule on the issue-update event (which a transfer raises once the issue is linked) runs the action.
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0", new FormUrlEncodedContent([]))).Content.ReadAsStringAsync());
        // The rule is triggered by the event whose Code is 30; its action, of type 148, lists
        // Statuses, Priorities and Projects under consecutive SelectedTypes indexes as the form
        // binds them.
        var rule = (await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "Jira sync BL", ["TriggeringEventId"] = events.Single(x => x["Code"]!.Value<int>() == 30)["Id"]!.ToString(), ["IsActive"] = "true" }))["Id"]!.ToString();
        var action = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId=148&module=0&businessObject=0&runOnTrue=true&ruleId={rule}",
            "/RuleActionDefinitions/Create", new() { ["Name"] = "Sync BL", ["SelectedTypes[0]"] = "Statuses", ["SelectedTypes[1]"] = "Priorities", ["SelectedTypes[2]"] = "Projects" });
        Assert.Equal(true, action["Succeed"]?.Value<bool>());
        // Each call creates a new issue, posts its transfer to project SY, runs one queue pass and
        // returns the stored issue; the issues differ, while the Jira lists stored during an
        // earlier call stay for the next.
        async Task<Pelbefen.Domain.Entities.HelpDdesk.Issue> TransferAsync()
        {
            var issue = await (Task<(string Id, string Subject, string PersonId)>)typeof(ServiceDeskConsoleTests)
                .GetMethod("CreateIssueAsync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!.Invoke(null, [browser])!;
            await browser.PostAsync("/Issues/JiraTransferIssue", new FormUrlEncodedContent(new Dictionary<string, string> { ["IssueId"] = issue.Id, ["ProjectId"] = "SY", ["IssueTypeId"] = "10000", ["JiraIssuePriorityId"] = "3" }));
            await console.Api.Services.GetRequiredService<Pelbefen.BusinessLogic.Services.HelpDesk.Rules.RuleActionQueueExecuter>().DoWorkAsync(CancellationToken.None, new OnePassHost());
            using var scope = console.Api.Services.CreateScope();
            using var data = scope.ServiceProvider.GetRequiredService<Pelbefen.DataAccess.Core.Context.DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync());
            return (await data.IssueRepository.GetAsNoTrackingAsync(Guid.Parse(issue.Id))).Data.Single();
        }
        // The finally deactivates the rule, so issue updates in later tests do not run another
        // synchronization.
        try
        {
            // The first transfer finds no stored project; the rule then stores Jira's lists and sets the issue's Jira status and priority.
            var first = await TransferAsync();
            // The stored status is found by FullPathName and the stored priority by JiraId, the id
            // Jira answered; their console ids are what the transferred issue must point to.
            var status = Assert.Single(await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/JiraIssueStatuses/AllForList"), x => (string?)x["FullPathName"] == "Open");
            var priority = Assert.Single(await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/JiraIssuePriorities/AllForList"), x => (string?)x["JiraId"] == "3");
            // The first issue holds the stored status and priority ids and the Jira name Medium,
            // while JiraProjectId stays null because no project was stored when its transfer ran.
            Assert.Equal(("Medium", (Guid?)Guid.Parse(status["Id"]!.ToString()), (Guid?)Guid.Parse(priority["Id"]!.ToString()), (Guid?)null),
                (priority["Name"]!.ToString(), first.JiraIssueStatusId, first.JiraIssuePriorityId, first.JiraProjectId));
            // The Jira priority list offers the stored priority with its name as Text and its
            // console id as Value.
            Assert.Contains(JArray.Parse(await browser.GetStringAsync("/Jira/GetAllIssuePriorities")), x => (string?)x["Text"] == "Medium" && (string?)x["Value"] == priority["Id"]!.ToString());
            var project = Assert.Single(await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, "/JiraProjects/AllForList"), x => (string?)x["Key"] == "SY");
            // A second transfer, made after the projects were stored, links its issue to the
            // stored SY project.
            Assert.Equal((Guid?)Guid.Parse(project["Id"]!.ToString()), (await TransferAsync()).JiraProjectId);

            // A rule condition on the stored Jira priority can be saved.
            await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=106&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create",
                new() { ["Name"] = "Medium in Jira", ["Operator"] = "IN", ["JiraIssuePriorityIds"] = priority["Id"]!.ToString() });
            // The rule now has exactly one related condition, the one just saved.
            Assert.Single(await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}"));
        }
        finally
        {
            await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleDefinitions/Edit?id={rule}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
        }
    }

    [Fact]
    public async Task Tenant_WithoutALicenceThatDecrypts_IsRefused_AndItsLicenceUpdateToo()
    {
        // The console's service account token, taken from its token provider, is used below as a
        // bearer token against the API directly rather than through the browser.
        var token = console.Services.GetRequiredService<IServiceAccountTokenProvider>().CurrentToken;
        Assert.False(string.IsNullOrEmpty(token));
        // This client accepts any server certificate and takes the API client's base address, so
        // it reaches the API the fixture hosts.
        using var api = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (_, _, _, _) => true }) { BaseAddress = console.Api.Client.BaseAddress };
        api.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        // A fresh id, so no tenant with it exists before the call; after the refusal the GET must
        // still answer the JSON literal null.
        var tenantId = Guid.NewGuid();

        // The licence text cannot be decrypted, so creation answers 403 Forbidden with Invalid
        // license in the body.
        var created = await api.PostAsync("/api/Core/DralaDexs", Json(new { Id = tenantId, Name = "Tenant BL", License = "not a licence", DefaultUserPassword = "Secret123!", Product = 0 }));
        Assert.Equal(HttpStatusCode.Forbidden, created.StatusCode);
        Assert.Contains("Invalid license", await created.Content.ReadAsStringAsync());
        // Trim drops whitespace around the body, so just the literal null is compared.
        Assert.Equal("null", (await api.GetStringAsync($"/api/Core/DralaDexs/{tenantId}")).Trim());

        // The default tenant's record supplies an existing id for the licence update below.
        var tenant = JObject.Parse(await api.GetStringAsync("/api/Core/DralaDexs/Default"));
        // UpdateLicense takes the tenant id as DralaDexId with the same undecryptable licence, and
        // is refused with the same status and message.
        var update = await api.PutAsync("/api/Core/DralaDexs/UpdateLicense", Json(new { DralaDexId = tenant["id"]!.ToString(), License = "not a licence", DefaultUserPassword = "Secret123!" }));
        Assert.Equal(HttpStatusCode.Forbidden, update.StatusCode);
        Assert.Contains("Invalid license", await update.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task RedmineLists_AreReadFromTheConfiguredRedmineServer_WithItsApiKey()
    {
        using var redmine = new HttpListener();
        var port = FreePort();
        redmine.Prefixes.Add($"http://127.0.0.1:{port}/");
        redmine.Start();
        // Set by the listener loop to the X-Redmine-API-Key header of each request, so after the
        // three list calls it holds the last one sent.
        string? apiKey = null;
        _ = Task.Run(async () =>
        {
            while (redmine.IsListening)
            {
                var context = await redmine.GetContextAsync();
                apiKey = context.Request.Headers["X-Redmine-API-Key"];
                // Projects and trackers have their own paths; every other path, the time entry
                // activities list included, gets the activities XML.
                var body = context.Request.Url!.AbsolutePath switch
                {
                    "/projects.xml" => "<projects><project><id>4</id><name>Blue line</name><identifier>blue</identifier></project></projects>",
                    "/trackers.xml" => "<trackers><tracker><id>1</id><name>Bug</name></tracker></trackers>",
                    _ => "<time_entry_activities><time_entry_activity><id>9</id><name>Development</name></time_entry_activity></time_entry_activities>",
                };
                var bytes = Encoding.UTF8.GetBytes(body);
                // The answers are XML, so the content type is application/xml rather than JSON.
                context.Response.ContentType = "application/xml";
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        });

        using var browser = await console.CreateSignedInBrowserAsync();
        // The base URL here ends with a slash, unlike the Jira one; the admin API key is what the
        // listener reads from the header.
        await browser.PostAsync("/Configurations/Redmine", new FormUrlEncodedContent(new Dictionary<string, string> { ["RedmineApiBaseURL"] = $"http://127.0.0.1:{port}/", ["RedmineAdminApiKey"] = "rm-key" }));

        // Each list turns the XML answer into JSON items with a lower-case name; each holds
        // exactly one item, matching the one element in its XML.
        Assert.Equal("Blue line", Assert.Single(JArray.Parse(await browser.GetStringAsync("/Redmine/GetAllProjects")))["name"]!.ToString());
        Assert.Equal("Bug", Assert.Single(JArray.Parse(await browser.GetStringAsync("/Redmine/GetAllTrackers")))["name"]!.ToString());
        Assert.Equal("Development", Assert.Single(JArray.Parse(await browser.GetStringAsync("/Redmine/GetAllTimeEntryActivies")))["name"]!.ToString());
        Assert.Equal("rm-key", apiKey);
    }

    [Fact]
    public async Task GoogleSignInCallback_RedeemsTheCode_AndShowsARefusedExchangeOnItsResultPage()
    {
        // The token endpoint's answers in order: a successful exchange with access and refresh
        // tokens, then an invalid_grant refusal; each SignInAsync call takes the next one.
        var tokenEndpoint = new AnsweringClientFactory(new(
        [
            new(HttpStatusCode.OK) { Content = new StringContent("{\"access_token\":\"at-1\",\"refresh_token\":\"rt-1\",\"expires_in\":3600,\"token_type\":\"Bearer\"}", Encoding.UTF8, "application/json") },
            new(HttpStatusCode.BadRequest) { Content = new StringContent("{\"error\":\"invalid_grant\"}", Encoding.UTF8, "application/json") },
        ]));
        // The callback action is called directly with code, scope and state and this factory, so
        // its token request goes to the queued answers; the ViewResult's model is the result
        // page's model.
        async Task<OAuthLoginResultVM> SignInAsync() => (OAuthLoginResultVM)Assert.IsType<ViewResult>(
            await console.CallAsync<AccountsController, IActionResult>(c => c.LoginGoogleRedirect("code-1", "openid", "state-1", null!, tokenEndpoint))).Model!;

        var signedIn = await SignInAsync();
        Assert.True(signedIn.IsSuccessful);
        // The token shown on the result page includes the refresh token of the first answer.
        Assert.Contains("rt-1", signedIn.Token);
        var refused = await SignInAsync();
        Assert.False(refused.IsSuccessful);
        // The second exchange is refused, and the page's error message carries the answer's error
        // code invalid_grant.
        Assert.Contains("invalid_grant", refused.ErrorMsg);
    }

    [Fact]
    public async Task MicrosoftSignIn_SendsTheUserToTheTenantsAuthorizeEndpoint_AndTakesTheCodeItReturns()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The redirect URL is escaped into the query; the client does not follow the answer here,
        // so its Location header can be read.
        var redirect = await browser.GetAsync("/Accounts/LoginOAuthUser?clientId=client-1&clientSecret=s&tenantId=tenant-1&requestedScopes=Chat.Create&redirectUrl="
            + Uri.EscapeDataString("http://127.0.0.1/Accounts/LoginOAuthUser"));
        var location = redirect.Headers.Location!.ToString();
        Assert.Contains("login.microsoftonline.com", location);
        Assert.Contains("/tenant-1/oauth2/v2.0/authorize", location);
        Assert.Contains("client_id=client-1", location);

        // The return leg is called directly with a code; the result page reports success and
        // carries the code back unchanged.
        var back = (OAuthLoginResultVM)Assert.IsType<ViewResult>(await console.CallAsync<AccountsController, IActionResult>(c => c.LoginOAuthUser("code-1"))).Model!;
        Assert.Equal((true, "code-1"), (back.IsSuccessful, back.Code));
    }

    [Fact]
    public async Task JiraTransferForm_SentWithoutProjectAndType_AnswersWithItsRequiredFieldErrors()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Only a random issue id is posted; the project and issue type are missing, so the answer
        // is 200 with a JSON Succeed false rather than an error status.
        var response = await browser.PostAsync("/Issues/JiraTransferIssue", new FormUrlEncodedContent(new Dictionary<string, string> { ["IssueId"] = Guid.NewGuid().ToString() }));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var result = JObject.Parse(await response.Content.ReadAsStringAsync());
        Assert.False(result["Succeed"]!.Value<bool>());
    }

    /// <summary>An HTTP client factory whose clients get the queued answers, in turn.</summary>
    private sealed class AnsweringClientFactory(Queue<HttpResponseMessage> answers) : HttpMessageHandler, IHttpClientFactory
    {
        /// <summary>
        /// Every client shares this handler; passing false for disposeHandler keeps it alive when a
        /// client is disposed, so later clients still reach the same queue.
        /// </summary>
        public HttpClient CreateClient(string name) => new(this, false);
        /// <summary>
        /// Every request, whatever its address, gets the next queued response; one more request
        /// than queued answers would make Dequeue throw InvalidOperationException.
        /// </summary>
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) => Task.FromResult(answers.Dequeue());
    }

    /// <summary>
    /// Host handed to the queue executer so a test can drive one pass: state and status reports are
    /// ignored, and WaitForWork decides when the loop stops. It is internal so
    /// MdmDirectoryConsoleTests can use it too.
    /// </summary>
    internal sealed class OnePassHost : Pelbefen.Shared.IHorizonHostedService
    {
        /// <summary>
        /// Counts WaitForWork calls; it only grows, so each instance serves a single pass and a new
        /// one is made per run.
        /// </summary>
        private int passes;
        public string LastError { get; set; } = "";
        public void SetState(Pelbefen.Shared.HostedServiceState state, string? info = null) { }
        /// <summary>
        /// passes++ yields the old value: the first call sees 0 and returns a completed task, the
        /// second sees 1 and throws OperationCanceledException.
        /// </summary>
        public Task WaitForWork() => passes++ == 0 ? Task.CompletedTask : throw new OperationCanceledException();
        public Task TryReportWorkStatus(Pelbefen.Shared.WorkSchedules.WorkScheduleStatus status, string info = null!) => Task.CompletedTask;
        public Task ReportWorkStatus(Pelbefen.Shared.WorkSchedules.WorkScheduleStatus status, string info = null!) => Task.CompletedTask;
    }

    /// <summary>A loopback listener that answers like a chat-completion service with the given text and keeps each request's path and body.</summary>
    private static (HttpListener Model, int Port, System.Collections.Concurrent.ConcurrentQueue<string> Prompts) StartModel(string answer)
    {
        // The listener is returned still running; the caller owns it and stops the loop by
        // disposing it.
        var model = new HttpListener();
        var port = FreePort();
        model.Prefixes.Add($"http://127.0.0.1:{port}/");
        model.Start();
        var prompts = new System.Collections.Concurrent.ConcurrentQueue<string>();
        _ = Task.Run(async () =>
        {
            while (model.IsListening)
            {
                var context = await model.GetContextAsync();
                // Each request is recorded as its path, a space and its whole body, read before
                // the answer is written.
                prompts.Enqueue(context.Request.Url!.AbsolutePath + " " + await new StreamReader(context.Request.InputStream).ReadToEndAsync());
                // The answer is a chat-completion JSON whose single choice holds the given text as
                // the assistant's message, the same for every path and body; the model field is
                // fixed whatever model the console asked for.
                var bytes = Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(new { id = "c1", @object = "chat.completion", created = 1700000000, model = "kl-model",
                    choices = new[] { new { index = 0, message = new { role = "assistant", content = answer }, finish_reason = "stop" } }, usage = new { prompt_tokens = 1, completion_tokens = 1, total_tokens = 2 } }));
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        });
        return (model, port, prompts);
    }

    /// <summary>
    /// Newtonsoft keeps the C# property names as written, so the body carries Message and
    /// CommandType, or Id, Name and License, with their capital letters.
    /// </summary>
    private static StringContent Json(object value) => new(Newtonsoft.Json.JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");

    private static int FreePort()
    {
        // Port 0 lets the system pick an unused port on loopback; it is read from the bound
        // endpoint and released, for the HttpListener to take right after.
        var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
