/*
 * Exercises the console's SLA, rule, workflow and knowledge-base screens end to end as a signed-in
 * admin. Records are made by replaying each dialog's rendered inputs with overrides. Results are
 * checked through grid data actions, reopened Edit forms, controller actions called directly, the
 * API client, a data-access context for the default tenant, and single passes of background
 * services. The helpers at the foot hold the shared mechanics, and the internal ones are also
 * called by other test classes. Many names carry a random six-character suffix so repeated runs
 * and tests sharing the fixture's data do not collide; every active rule on service-desk issues,
 * and every form whose attribute list a test extends, is put back in a finally block.
 */
extern alias WebConsole;

using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using WebConsole::Pelbefen.Web.Console.Controllers;
using WebConsole::Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>
/// SLA definitions and conditions, rules and their actions, workflows and the knowledge base,
/// done through the console's screens as a signed-in admin and read back from the grids' data actions.
/// </summary>
[Collection("Web programs")]
public class RulesKnowledgeBaseConsoleTests
{
    /// <summary>
    /// The collection fixture shared with the other "Web programs" classes; records made here
    /// persist for them within the run.
    /// </summary>
    private readonly WebConsoleFixture console;

    /// <summary>
    /// xUnit hands in the collection fixture for each test instance.
    /// </summary>
    public RulesKnowledgeBaseConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task SlaDefinition_WithAStartCondition_IsListed_AndItsConditionStaysAStartConditionWhenEdited()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The first schedule listed, whatever it is, serves as the SLA's calendar; the SLA tests
        // below pick theirs the same way.
        var schedule = (await RowsAsync(browser, "/ScheduleDefinitions/All")).First()["Id"]!.ToString();

        // Both translation entries of the name are filled; the SLA dialog answers with a
        // lower-case "success" key, unlike the action dialogs' "Succeed".
        var created = await SubmitAsync(browser, "/SLADefinitions/Create", "/SLADefinitions/Create", new()
        {
            ["Name.Entries[0].Text"] = "SLA BL", ["Name.Entries[1].Text"] = "SLA BL",
            ["DurationHours"] = "4", ["ScheduleDefinitionId"] = schedule, ["SLAAction"] = "Resolution", ["IsActive"] = "true",
        });
        Assert.Equal(true, created["success"]?.Value<bool>());
        // The SLA is found by its translated name; with a fixed name, any second row already named
        // so makes Single throw.
        var sla = (await RowsAsync(browser, "/SLADefinitions/All")).Single(x => (string?)x["NameTranslated"] == "SLA BL");
        // DurationHours is stored as seconds: 4 hours × 3600 = 14400.
        Assert.Equal(4 * 3600, sla["DurationInSeconds"]!.Value<int>());
        var id = sla["Id"]!.ToString();

        // The details page only has to answer 200.
        var (status, _) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/SLADefinitions/Details?id={id}"));
        Assert.Equal(HttpStatusCode.OK, status);

        // Any issue status will do; its id fills the condition's status list both on create and on
        // edit.
        var status0 = (await RowsAsync(browser, "/IssueStatuses/All")).First()["Id"]!.ToString();
        // The condition is created with action type 0 and condition type 1; the listing right
        // after reads it back under actionType=Start.
        await SubmitAsync(browser, $"/SLAConditions/Create?actionTypeId=0&conditionTypeId=1&slaDefinitionId={id}", "/SLAConditions/Create", new()
        {
            ["Name"] = "Starts", ["Operator"] = "IN", ["IssueStatusIds"] = status0,
        });
        var starts = await RowsAsync(browser, $"/SLAConditions/All?slaDefinitionId={id}&actionType=Start");
        var condition = Assert.Single(starts)["Id"]!.ToString();

        // The edit form carries the condition's action type (start), not its condition type (issue status = 1, pause).
        await SubmitAsync(browser, $"/SLAConditions/Edit?id={condition}", "/SLAConditions/Edit", new() { ["Name"] = "Starts again", ["IssueStatusIds"] = status0 });
        // After the edit the Start list still holds exactly one condition, now renamed, and the
        // Pause list stays empty, so the edit did not move the condition to another action type.
        Assert.Equal("Starts again", Assert.Single(await RowsAsync(browser, $"/SLAConditions/All?slaDefinitionId={id}&actionType=Start"))["Name"]!.ToString());
        Assert.Empty(await RowsAsync(browser, $"/SLAConditions/All?slaDefinitionId={id}&actionType=Pause"));
    }

    [Fact]
    public async Task KnowledgeBase_Category_AndPost_AreCreated_AndTheArticleReadsBack()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // CreateBaseAndCategoryAsync returns the new base's id and the id of its only category.
        var (kb, category) = await CreateBaseAndCategoryAsync(browser, "KB BL");
        // StatusIdAsync maps a post-status system code, here 0, to the seeded status row's id.
        var draft = await StatusIdAsync(browser, 0);

        // CreatePostAsync returns the post's grid row, whose Title and Id are read below.
        var post = await CreatePostAsync(browser, kb, category, draft, "How to restart");

        Assert.Equal("How to restart", post["Title"]!.ToString());
        // The article page must answer 200 and render the title.
        var (status, article) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/KnowledgeBasePosts/Article?id={post["Id"]}"));
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains("How to restart", article);

        // The searchText filter on the base's posts must still list the new post for a word in its
        // title.
        var found = await RowsAsync(browser, $"/KnowledgeBasePosts/All?knowledgeBaseId={kb}&searchText=restart");
        Assert.Contains(found, x => x["Id"]!.ToString() == post["Id"]!.ToString());
    }

    [Fact]
    public async Task KnowledgeBasePostLists_KeepToTheirBaseAndCategory_AndAClientReaderOpensAPublishedPost()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Six hex digits of a fresh GUID keep these names apart from earlier runs and other tests.
        var suffix = Guid.NewGuid().ToString("N")[..6];
        var (kb, category) = await CreateBaseAndCategoryAsync(browser, "KB lists A " + suffix);
        // A second base holds the post that must not appear in the first base's list.
        var (otherKb, otherCategory) = await CreateBaseAndCategoryAsync(browser, "KB lists B " + suffix);
        // The parentId query places the sub-category under the first category of the same base.
        await SubmitAsync(browser, $"/KnowledgeBaseCategories/Create?knowledgeBaseId={kb}&parentId={category}", "/KnowledgeBaseCategories/Create",
            new() { ["Name.Entries[0].Text"] = "Sub " + suffix, ["Name.Entries[1].Text"] = "Sub " + suffix });
        // GetWritableForPost answers a bare JSON array with lower-case "text" and "id" keys; the
        // sub-category is picked out by its name.
        var subCategory = JArray.Parse(await browser.GetStringAsync($"/KnowledgeBaseCategories/GetWritableForPost?baseId={kb}")).Single(x => (string?)x["text"] == "Sub " + suffix)["id"]!.ToString();
        var published = await StatusIdAsync(browser, (int)Pelbefen.Shared.EKnowledgeBasePostStatus.Published);
        // Three published posts: one directly in the category, one in its sub-category, one in the
        // other base.
        var direct = (await CreatePostAsync(browser, kb, category, published, "Direct " + suffix))["Id"]!.ToString();
        var nested = (await CreatePostAsync(browser, kb, subCategory, published, "Nested " + suffix))["Id"]!.ToString();
        var other = (await CreatePostAsync(browser, otherKb, otherCategory, published, "Other " + suffix))["Id"]!.ToString();

        // The base filter must list the direct post and leave out the other base's post.
        var ofTheBase = (await RowsAsync(browser, $"/KnowledgeBasePosts/All?knowledgeBaseId={kb}")).Select(x => x["Id"]!.ToString()).ToList();
        Assert.Contains(direct, ofTheBase);
        Assert.DoesNotContain(other, ofTheBase);
        // The category filter must answer exactly the direct and the nested post, so a category's
        // list takes in its sub-categories; both sides are ordered because the grid's order is not
        // under test.
        var ofTheCategory = (await RowsAsync(browser, $"/KnowledgeBasePosts/All?knowledgeBaseCategoryId={category}")).Select(x => x["Id"]!.ToString()).Order().ToList();
        Assert.Equal(new[] { direct, nested }.Order(), ofTheCategory);

        // A person whose login has only the seeded client role reads the published post.
        using var reader = console.CreateBrowser();
        // A fresh client without a session opens the login page, and SignInAsync posts the seeded
        // client login from that page's markup.
        var (_, page) = await WebConsoleTests.FollowAsync(reader, await reader.GetAsync("/Accounts/Login"));
        await WebConsoleTests.FollowAsync(reader, await WebConsoleTests.SignInAsync(reader, page, "user", "user"));
        // The base's post list, the article and the preview must each answer 200 to this reader.
        Assert.Equal(HttpStatusCode.OK, (await reader.GetAsync($"/KnowledgeBasePosts?knowledgeBaseId={kb}")).StatusCode);
        var (status, article) = await WebConsoleTests.FollowAsync(reader, await reader.GetAsync($"/KnowledgeBasePosts/Article?id={direct}"));
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains("Direct " + suffix, article);
        Assert.Equal(HttpStatusCode.OK, (await reader.GetAsync($"/KnowledgeBasePosts/Preview?id={direct}")).StatusCode);
    }

    [Fact]
    public async Task AReaderWithTheClientRole_MarksAPublishedPostAsFavourite_AndUnmarksIt()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var suffix = Guid.NewGuid().ToString("N")[..6];
        var (kb, category) = await CreateBaseAndCategoryAsync(browser, "KB favourites " + suffix);
        // The post is created already published, since the reader must reach it.
        var post = (await CreatePostAsync(browser, kb, category, await StatusIdAsync(browser, (int)Pelbefen.Shared.EKnowledgeBasePostStatus.Published), "Favourite " + suffix))["Id"]!.ToString();

        using var reader = console.CreateBrowser();
        var (_, page) = await WebConsoleTests.FollowAsync(reader, await reader.GetAsync("/Accounts/Login"));
        await WebConsoleTests.FollowAsync(reader, await WebConsoleTests.SignInAsync(reader, page, "user", "user"));
        // The favourite call takes no state: each POST flips it, so the loop expects true after
        // the first call and false after the second.
        foreach (var favourite in new[] { true, false })
        {
            var (status, marked) = await WebConsoleTests.FollowAsync(reader, await reader.PostAsync($"/KnowledgeBasePosts/Favourite?postId={post}", Empty()));
            // The reply must be JSON before it is parsed; the message carries the status and body,
            // so a redirect or an error page shows in the failure.
            Assert.True(status == HttpStatusCode.OK && marked.TrimStart().StartsWith('{'), $"{status} {marked}");
            Assert.Equal(favourite, JObject.Parse(marked)["isFavourite"]!.Value<bool>());
            // The reader's AllFavourite list must agree with the flag after each flip.
            Assert.Equal(favourite, (await RowsAsync(reader, "/KnowledgeBasePosts/AllFavourite")).Any(x => x["Id"]!.ToString() == post));
        }
    }

    [Fact]
    public async Task AReaderWithTheClientRole_IsOfferedNoCategoryToFileAPostIn()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // A fresh base with one category, which the admin could file posts in.
        var (kb, _) = await CreateBaseAndCategoryAsync(browser, "KB writable " + Guid.NewGuid().ToString("N")[..6]);

        using var reader = console.CreateBrowser();
        var (_, page) = await WebConsoleTests.FollowAsync(reader, await reader.GetAsync("/Accounts/Login"));
        await WebConsoleTests.FollowAsync(reader, await WebConsoleTests.SignInAsync(reader, page, "user", "user"));
        // The client reader's writable list for that base is empty.
        Assert.Empty(JArray.Parse(await reader.GetStringAsync($"/KnowledgeBaseCategories/GetWritableForPost?baseId={kb}")));
    }

    [Fact]
    public async Task KnowledgeBasePostStatus_NamedLikeAWorkLogType_IsAdded_AndASecondOfItsNameIsRefused()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // A random suffix keeps the name unused by any earlier run.
        var name = "Travel " + Guid.NewGuid().ToString("N")[..6];
        // The work-log type's fields come from its rendered dialog through
        // DashboardsReportsConsoleTests.FormFields, with the Name translation fields that
        // TranslationFields yields set to the shared name.
        var dialog = await browser.GetStringAsync("/WorkLogTypes/Create");
        var type = DashboardsReportsConsoleTests.FormFields(dialog);
        foreach (var (key, value) in DashboardsReportsConsoleTests.TranslationFields(dialog, "Name", name))
            type[key] = value;
        // The work-log type of that name is saved first, so the status below shares its name with
        // a record of another kind.
        Assert.True((await DashboardsReportsConsoleTests.PostFormAsync(browser, "/WorkLogTypes/Create", type)).Value<bool>("Succeed"));

        // Only post statuses count as a status's namesakes: the work-log type's name is free, the first status's is not.
        foreach (var added in new[] { true, false })
        {
            // The dialog is loaded afresh on each pass, so each post carries the inputs as they
            // are then rendered.
            dialog = await browser.GetStringAsync("/KnowledgeBasePostStatuses/Create");
            var status = DashboardsReportsConsoleTests.FormFields(dialog);
            foreach (var (key, value) in DashboardsReportsConsoleTests.TranslationFields(dialog, "Name", name))
                status[key] = value;
            // The first post must succeed and the second, with the same name, must be refused.
            Assert.Equal(added, (await DashboardsReportsConsoleTests.PostFormAsync(browser, "/KnowledgeBasePostStatuses/Create", status)).Value<bool>("Succeed"));
        }
        // Exactly one post status of that name remains.
        Assert.Single(await RowsAsync(browser, "/KnowledgeBasePostStatuses/All"), x => (string?)x["NameTranslated"] == name);
    }

    [Fact]
    public async Task RuleDiagram_ReadsTheRulesElementsAndConnections_ThroughTheAddressesItsDetailsPageNames()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The event with Code 66 among those of module 0; Single throws unless exactly one is
        // listed.
        var newIssue = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0", Empty())).Content.ReadAsStringAsync()).Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString();
        // The rule stays inactive because only its diagram is read.
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "Diagram rule BL", ["TriggeringEventId"] = newIssue, ["IsActive"] = "false" }))["Id"]!.ToString();
        // Condition type 5 with CONTAINS and a phrase, on the rule's true branch.
        await SubmitAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=5&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create",
            new() { ["Name"] = "Subject BL", ["Operator"] = "CONTAINS", ["SearchedPhrase"] = "diagram" });
        // The rule's only condition; the action below hangs on it.
        var condition = Assert.Single(await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}"))["Id"]!.ToString();
        var priority = (await RowsAsync(browser, "/IssuePriorities/All")).First()["Id"]!.ToString();
        // conditionId attaches the priority action under the condition rather than at the rule's
        // start.
        await SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId={(int)Pelbefen.Shared.RuleActionTypeEnum.SetTicketPriority}&module=0&businessObject=0&runOnTrue=true&ruleId={rule}&conditionId={condition}",
            "/RuleActionDefinitions/Create", new() { ["Name"] = "Diagram action BL", ["IssuePriorityId"] = priority });

        // The start, the condition and the action, joined by two connections.
        var (_, details) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/RuleDefinitions/Details?id={rule}"));
        // Each data action's address is scraped from the Details page: the pattern takes the
        // action name, its "?" and the query up to the first "&" or quote, so
        // "AllElements?ruleId=X&more=1" yields "AllElements?ruleId=X".
        foreach (var (read, count) in new[] { ("AllElements", 3), ("AllConnections", 2) })
            Assert.Equal(count, (await RowsAsync(browser, Regex.Match(details, $"/RuleDefinitions/{read}\\?[^&\"]*").Value)).Count);
    }

    [Fact]
    public async Task KnowledgeBaseRule_OnARating_SetsTheRatedPostsStatus()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (kb, category) = await CreateBaseAndCategoryAsync(browser, "KB rules BL");
        // The seeded status of system code 2; the rule sets it, and the post's status code is
        // later expected to equal 2.
        var approved = await StatusIdAsync(browser, 2);

        // The rule is defined on the knowledge base rules screen: the post-rating event, then its action.
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0&businessObject=7", Empty())).Content.ReadAsStringAsync());
        // The event with Code 83 among business object 7's events triggers the rule; Single throws
        // unless exactly one such event exists.
        var rating = events.Single(x => x["Code"]!.Value<int>() == 83)["Id"]!.ToString();
        var rule = await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=7", "/RuleDefinitions/Create", new()
        {
            ["Name"] = "Approve rated posts BL", ["TriggeringEventId"] = rating, ["IsActive"] = "true",
        });
        // The action type is given as the raw code 226, with StatusId as its target; the reply's
        // AddedActionId is the new action's id, looked up below among the rule's actions.
        var action = await SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId=226&module=0&businessObject=7&runOnTrue=true&ruleId={rule["Id"]}",
            "/RuleActionDefinitions/Create", new() { ["Name"] = "Approve BL", ["StatusId"] = approved });
        Assert.Equal(true, action["Succeed"]?.Value<bool>());
        Assert.Contains(await RowsAsync(browser, $"/RuleDefinitions/AllRelatedActions?ruleId={rule["Id"]}"), x => x["Id"]!.ToString() == action["AddedActionId"]!.ToString());

        // The post starts at status code 0, so a later 2 can only come from the rule.
        var post = (await CreatePostAsync(browser, kb, category, await StatusIdAsync(browser, 0), "Rated article"))["Id"]!.ToString();
        Assert.Equal(0, await PostStatusAsync(browser, post));

        // The status is read straight after the rating request with no queue pass, so the rule's
        // action must have run within that request.
        var rated = await browser.PostAsync($"/KnowledgeBasePosts/Rate?id={post}&value=5", Empty());
        Assert.Equal(HttpStatusCode.OK, rated.StatusCode);
        Assert.Equal(2, await PostStatusAsync(browser, post));
    }

    [Fact]
    public async Task Workflow_WithTwoStages_RefusesAStageToStageConnection()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The workflow's fixed name must be unique for the Single lookup below.
        await SubmitAsync(browser, "/Workflows/Create", "/Workflows/Create", new() { ["Name"] = "Workflow BL", ["IsActive"] = "true" });
        var workflow = (await RowsAsync(browser, "/Workflows/All")).Single(x => (string?)x["Name"] == "Workflow BL")["Id"]!.ToString();

        // Two stages at different x positions on the diagram; x and y travel in the query.
        foreach (var (name, x) in new[] { ("First BL", 10), ("Second BL", 200) })
        {
            var node = await SubmitAsync(browser, $"/Workflows/CreateNode?workflowId={workflow}&nodeType=Stage&x={x}&y=10", "/Workflows/CreateNode",
                new() { ["Name.Entries[0].Text"] = name, ["Name.Entries[1].Text"] = name });
            Assert.Equal(true, node["success"]?.Value<bool>());
        }
        // AllNodes lists more than stages, since each new stage comes with a default action node;
        // a stage row is one whose "Stage" property is a JSON object.
        var stages = (await RowsAsync(browser, $"/WorkflowDiagram/AllNodes?workflowId={workflow}")).Where(n => n["Stage"]?.Type == JTokenType.Object).ToList();
        Assert.Equal(2, stages.Count);

        // An empty override set posts only the dialog's rendered inputs, joining the first stage
        // straight to the second.
        var connection = await SubmitAsync(browser, $"/Workflows/CreateConnection?fromId={stages[0]["Id"]}&toId={stages[1]["Id"]}", "/Workflows/CreateConnection", new());
        // The refusal answers JSON with Succeed false and an Html string that carries the message.
        Assert.Equal(false, connection["Succeed"]?.Value<bool>());
        Assert.Contains("Stage can only be connected to stage action", connection["Html"]!.ToString());
    }

    [Fact]
    public async Task IssueRule_OnANewIssueOfItsCategory_QueuesItsConditionsAddIssueAction_WhichTheQueueRuns()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The category confines the condition to issues made here.
        var category = await CreateIssueCategoryAsync(browser, "Rules BL");
        // The events of module 0 for any business object; the one held as newIssue is picked by
        // Code 66 as elsewhere.
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0", Empty())).Content.ReadAsStringAsync());
        var newIssue = events.Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString();
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "Follow-up rule BL", ["TriggeringEventId"] = newIssue, ["IsActive"] = "true" }))["Id"]!.ToString();

        // Condition type 0 with the IN operator and this category's id limits the rule to issues
        // of the category.
        await SubmitAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=0&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create",
            new() { ["Name"] = "Of the category", ["Operator"] = "IN", ["IssueCategoryIds"] = category });
        // The rule's only condition.
        var condition = Assert.Single(await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}"))["Id"]!.ToString();
        // A random subject lets the follow-up issue be found unambiguously in the issue grid.
        var subject = "Follow-up " + Guid.NewGuid().ToString("N")[..8];
        // Action code 11 hangs on the condition's true branch; IsQueuable true sends it to the
        // rule-action queue, and IssueTypeCode.Incident, a Guid, goes in as its string.
        var action = await SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId=11&module=0&businessObject=0&runOnTrue=true&ruleId={rule}&conditionId={condition}",
            "/RuleActionDefinitions/Create", new() { ["Name"] = "Follow-up BL", ["IsQueuable"] = "true", ["IssueTypeCode"] = Pelbefen.Shared.IssueTypeCode.Incident.ToString(), ["Subject"] = subject });
        Assert.Equal(true, action["Succeed"]?.Value<bool>());
        // The action hung on the condition's true branch is loaded with it (the rule diagram's elements).
        Assert.Contains(await RowsAsync(browser, $"/RuleDefinitions/AllElements?ruleId={rule}"),
            x => x["ActionId"]?.ToString() == action["AddedActionId"]!.ToString() && x["ParentConditionId"]?.ToString() == condition);

        try
        {
            // Creating the issue fires the rule, but with the action queued no follow-up exists
            // yet.
            await CreateIssueAsync(browser, category, "Needs a follow-up BL");
            Assert.DoesNotContain(await RowsAsync(browser, "/Issues/AllForGrid"), x => (string?)x["Subject"] == subject);

            // The fixture starts no background service: one pass of the rule-action queue's executer, as its service runs it.
            await console.Api.Services.GetRequiredService<Pelbefen.BusinessLogic.Services.HelpDesk.Rules.RuleActionQueueExecuter>()
                .DoWorkAsync(CancellationToken.None, new OnePassHost());
            // After the single pass exactly one issue carries the follow-up subject.
            Assert.Single(await RowsAsync(browser, "/Issues/AllForGrid"), x => (string?)x["Subject"] == subject);
        }
        finally
        {
            // The rule is switched off whether or not the checks passed.
            await SubmitAsync(browser, $"/RuleDefinitions/Edit?id={rule}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
        }
    }

    [Fact]
    public async Task SetAttributesFromIssueContent_WithTextAfterTheValueInItsPattern_FillsTheAttributeFromTheNewIssuesSubject()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var category = await CreateIssueCategoryAsync(browser, "Attributes from content BL");
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0", Empty())).Content.ReadAsStringAsync());
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "Key from subject BL", ["TriggeringEventId"] = events.Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString(), ["IsActive"] = "true" }))["Id"]!.ToString();
        // A service scope from the API host and a data-access context for the default tenant read
        // stored data directly; both are disposed when the test ends.
        using var scope = console.Api.Services.CreateScope();
        using var data = scope.ServiceProvider.GetRequiredService<Pelbefen.DataAccess.Core.Context.DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync());
        // The id of the attribute definition whose system code is IssueExternalKey, which the
        // action writes into.
        var externalKey = (await data.AttributeDefinitionDAORepository.GetAllAsync()).Data.Single(x => x.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueExternalKey).Id;
        // A fresh key such as "EK1a2b3c" appears only in this test's issue subject.
        var key = "EK" + Guid.NewGuid().ToString("N")[..6];
        try
        {
            await SubmitAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=0&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create",
                new() { ["Name"] = "Of the category", ["Operator"] = "IN", ["IssueCategoryIds"] = category });
            var condition = Assert.Single(await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}"))["Id"]!.ToString();
            // Subject "true" points the action at the issue's subject, and the pattern "Order
            // {Value} placed" frames the value: a subject "Order EK1a2b3c placed" is expected to
            // fill the attribute with "EK1a2b3c". IsQueuable false keeps the action out of the
            // queue.
            var action = await SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId={(int)Pelbefen.Shared.RuleActionTypeEnum.SetAttributesFromIssueContent}&module=0&businessObject=0&runOnTrue=true&ruleId={rule}&conditionId={condition}",
                "/RuleActionDefinitions/Create", new() { ["Name"] = "Key BL", ["IsQueuable"] = "false", ["Subject"] = "true", ["Attributes[0].IssueAttributeId"] = externalKey.ToString(), ["Attributes[0].ValuePattern"] = "Order {Value} placed" });
            Assert.Equal(true, action["Succeed"]?.Value<bool>());

            var issue = await CreateIssueAsync(browser, category, $"Order {key} placed");
            // Read without tracking straight after creation, the issue's ExternalKey must already
            // equal the key.
            Assert.Equal(key, (await data.IssueRepository.GetAsNoTrackingAsync(Guid.Parse(issue))).Data.Single().ExternalKey);
        }
        finally
        {
            await SubmitAsync(browser, $"/RuleDefinitions/Edit?id={rule}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
        }
    }

    [Fact]
    public async Task QueuableSendEmailAction_OnANewIssue_IsQueuedUnderItsRule()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var category = await CreateIssueCategoryAsync(browser, "Queued mail BL");
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0", Empty())).Content.ReadAsStringAsync());
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "Queued mail rule BL", ["TriggeringEventId"] = events.Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString(), ["IsActive"] = "true" }))["Id"]!.ToString();
        using var scope = console.Api.Services.CreateScope();
        using var data = scope.ServiceProvider.GetRequiredService<Pelbefen.DataAccess.Core.Context.DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync());
        // Set only once the queue entry is found, so the finally removes only an entry this test
        // caused.
        Guid? queued = null;
        try
        {
            await SubmitAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=0&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create",
                new() { ["Name"] = "Of the category", ["Operator"] = "IN", ["IssueCategoryIds"] = category });
            var condition = Assert.Single(await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}"))["Id"]!.ToString();
            var action = await SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId={(int)Pelbefen.Shared.RuleActionTypeEnum.SendEmail}&module=0&businessObject=0&runOnTrue=true&ruleId={rule}&conditionId={condition}",
                "/RuleActionDefinitions/Create", new()
                {
                    ["Name"] = "Queued mail BL", ["IsQueuable"] = "true", ["To"] = "desk@example.test",
                    ["SubjectTranslations.Entries[0].Text"] = "Subject BL", ["SubjectTranslations.Entries[1].Text"] = "Subject BL",
                    ["ContentsTranslations.Entries[0].Text"] = "Body BL", ["ContentsTranslations.Entries[1].Text"] = "Body BL",
                });
            Assert.Equal(true, action["Succeed"]?.Value<bool>());

            // The issue's id is parsed for comparison with queue entries.
            var issue = Guid.Parse(await CreateIssueAsync(browser, category, "Mail me later BL"));
            // GetAllToExecute is read straight from the repository; exactly one pending entry may
            // belong to this issue.
            var entry = Assert.Single((await data.RuleActionQueueRepository.GetAllToExecute()).Data, x => x.IssueId == issue);
            queued = entry.Id;
            // The entry records the rule that queued it.
            Assert.Equal(Guid.Parse(rule), entry.RuleDefinitionId);
        }
        finally
        {
            // The rule is switched off first, then the pending entry is removed and committed, so
            // a later queue pass in another test does not send this mail.
            await SubmitAsync(browser, $"/RuleDefinitions/Edit?id={rule}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
            if (queued.HasValue)
            {
                await data.RuleActionQueueRepository.RemoveAsync(queued.Value);
                await data.CommitAsync();
            }
        }
    }

    [Fact]
    public async Task SendEmailRecipients_OfAnActionWithOnlyACcAddress_StayInCc()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // A fresh category and issue give the action an issue to read its placeholders from.
        var issue = await CreateIssueAsync(browser, await CreateIssueCategoryAsync(browser, "Mail CC BL"), "Mail CC BL");
        using var scope = console.Api.Services.CreateScope();
        // A data-access context for the default tenant, passed directly to the action below.
        using var context = scope.ServiceProvider.GetRequiredService<Pelbefen.DataAccess.Core.Context.DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync());
        // One text, with an empty first argument and a single EN_US entry, serves as both subject
        // and contents.
        var text = new Pelbefen.Domain.Entities.Translations.Translation("", [new("Mail CC BL", Pelbefen.Shared.LanguageCode.EN_US)]);

        // IssueAction is built directly on the issue and the context; ReplacePlaceholderFields
        // returns the filled parameters, whose empty To must stay empty and whose CC must keep its
        // address.
        var mail = await new Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.IssueAction(Guid.Parse(issue), context).ReplacePlaceholderFields(
            new Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.SendEmailActionParams { To = "", CC = "cc@example.test", SubjectTranslationsDecoded = text, ContentsTranslationsDecoded = text });
        Assert.Equal("", mail.To);
        Assert.Equal("cc@example.test", mail.CC);
    }

    [Fact]
    public async Task RuleDiagram_StartsWithTheStoredNameOfItsTriggeringEvent()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The whole event row is kept so that its stored Name can be compared.
        var newIssue = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0", Empty())).Content.ReadAsStringAsync()).Single(x => x["Code"]!.Value<int>() == 66);
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "Diagram start BL", ["TriggeringEventId"] = newIssue["Id"]!.ToString(), ["IsActive"] = "false" }))["Id"]!.ToString();

        // The event codes have no resource text, so the start element shows the event's stored name, not its code.
        var start = (await RowsAsync(browser, $"/RuleDefinitions/AllElements?ruleId={rule}")).Single(x => x["Id"]!.ToString() == rule);
        // The start element is the row whose Id equals the rule's own id; its Name must be the
        // event's stored Name.
        Assert.Equal(newIssue["Name"]!.ToString(), start["Name"]!.ToString());
    }

    [Fact]
    public async Task UserManagementRule_TakesAConditionAddedThroughItsConditionDialog()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // Events of module 10 and business object 19; the one with Code 79 triggers this inactive
        // rule.
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=10&businessObject=19", Empty())).Content.ReadAsStringAsync());
        var registered = events.Single(x => x["Code"]!.Value<int>() == 79)["Id"]!.ToString();
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=10&businessObject=19", "/RuleDefinitions/Create",
            new() { ["Name"] = "New account rule BL", ["TriggeringEventId"] = registered, ["IsActive"] = "false" }))["Id"]!.ToString();

        // Users › Rules opens the condition dialog with its module by name.
        await SubmitAsync(browser, $"/RuleConditions/Create?module=UserManagement&conditionTypeId=110&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create",
            new() { ["Name"] = "Helpdesk group has members", ["Operator"] = "IN", ["SearchedPhrase"] = "Helpdesk" });
        // The condition is stored on the rule under its given name.
        Assert.Equal("Helpdesk group has members", Assert.Single(await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}"))["Name"]!.ToString());
    }

    [Fact]
    public async Task RuleAndSlaConditions_OnAListToPickFrom_AreCreatedThroughTheirDialogs_AndReopenWithTheirValues()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The first impact and the first person listed serve as the picked values.
        var impact = (await RowsAsync(browser, "/IssueImpacts/All")).First()["Id"]!.ToString();
        var person = (await RowsAsync(browser, "/Persons/All")).First()["Id"]!.ToString();
        var groupName = "Picked group " + Guid.NewGuid().ToString("N")[..6];
        // A fresh user group with a random name; GroupType 0 and a description fill the rest of
        // its dialog.
        await SubmitAsync(browser, "/UserGroups/Create", "/UserGroups/Create", new() { ["Name"] = groupName, ["GroupType"] = "0", ["Description"] = "BL" });
        var group = (await RowsAsync(browser, "/UserGroups/All")).Single(x => (string?)x["Name"] == groupName)["Id"]!.ToString();
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0", Empty())).Content.ReadAsStringAsync());
        // The rule stays inactive, since only its conditions' dialogs are exercised.
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create", new()
            { ["Name"] = "Picked lists rule BL", ["TriggeringEventId"] = events.Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString(), ["IsActive"] = "false" }))["Id"]!.ToString();
        var schedule = (await RowsAsync(browser, "/ScheduleDefinitions/All")).First()["Id"]!.ToString();
        var slaName = "SLA of picked lists " + Guid.NewGuid().ToString("N")[..6];
        // An inactive SLA to hold the SLA condition.
        await SubmitAsync(browser, "/SLADefinitions/Create", "/SLADefinitions/Create", new()
        {
            ["Name.Entries[0].Text"] = slaName, ["Name.Entries[1].Text"] = slaName,
            ["DurationHours"] = "4", ["ScheduleDefinitionId"] = schedule, ["SLAAction"] = "Resolution", ["IsActive"] = "false",
        });
        var sla = (await RowsAsync(browser, "/SLADefinitions/All")).Single(x => (string?)x["NameTranslated"] == slaName)["Id"]!.ToString();

        // Each dialog as rendered: its list to pick from, its operator and (where the condition reads one) its field.
        async Task Create(string formUrl, string postUrl, string list, string id, Dictionary<string, string> fields)
        {
            var (_, form) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(formUrl));
            Assert.Matches($"<select[^>]*name=\"{list}\"", form);
            Assert.Matches("<input[^>]*name=\"Operator\"[^>]*value=\"IN\"", form);
            foreach (var field in fields.Keys)
                Assert.Matches($"<input[^>]*name=\"{field}\"", form);
            var reply = await SubmitAsync(browser, formUrl, postUrl, new Dictionary<string, string>(fields) { [list] = id });
            Assert.True(reply["succeed"]?.Value<bool>() == true || reply["IsSucceed"]?.Value<bool>() == true, reply.ToString());
        }
        // Reopen requires the list's first option, right after the select's opening tag, to be the
        // picked id marked selected, and each field to render with its value whichever of name or
        // value comes first in the tag; values are regex-escaped, so a dotted value such as
        // IssueAssigneePersons.LastAssigned.Id matches literally.
        async Task Reopen(string editUrl, string list, string id, Dictionary<string, string> fields)
        {
            var (_, form) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(editUrl));
            Assert.Matches($"<select[^>]*name=\"{list}\"[^>]*><option value=\"{id}\" selected", form);
            foreach (var (field, value) in fields)
                Assert.Matches($"<input[^>]*name=\"{field}\"[^>]*value=\"{Regex.Escape(value)}\"|<input[^>]*value=\"{Regex.Escape(value)}\"[^>]*name=\"{field}\"", form);
        }

        // NOT IN here, so the reopened form must keep an operator other than its rendered default.
        var ofImpact = new Dictionary<string, string> { ["Name"] = "Of the impact", ["Operator"] = "NOT IN" };
        await Create($"/RuleConditions/Create?module=HelpDesk&conditionTypeId=2&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create", "IssueImpactIds", impact, ofImpact);
        var first = Assert.Single(await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}"))["Id"]!.ToString();
        var byAssignee = new Dictionary<string, string> { ["Name"] = "Last assigned to the person", ["Operator"] = "IN", ["FieldName"] = "IssueAssigneePersons.LastAssigned.Id" };
        // conditionId chains this condition under the first one; FieldName says which person of
        // the issue is compared.
        await Create($"/RuleConditions/Create?module=HelpDesk&conditionTypeId=9&ruleId={rule}&conditionId={first}&checkOnTrue=true", "/RuleConditions/Create", "PersonIds", person, byAssignee);
        // The second condition is whichever row is not the first.
        var second = (await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}")).Single(x => x["Id"]!.ToString() != first)["Id"];
        await Reopen($"/RuleConditions/Edit?id={first}&module=HelpDesk", "IssueImpactIds", impact, ofImpact);
        await Reopen($"/RuleConditions/Edit?id={second}&module=HelpDesk", "PersonIds", person, byAssignee);

        var ofGroup = new Dictionary<string, string> { ["Name"] = "Assigned to the group", ["Operator"] = "IN" };
        // SLA condition type 22 with the group list, under action type 0, which the Start listing
        // reads back.
        await Create($"/SLAConditions/Create?actionTypeId=0&conditionTypeId=22&slaDefinitionId={sla}", "/SLAConditions/Create", "UserAssigneeGroupIds", group, ofGroup);
        var slaCondition = Assert.Single(await RowsAsync(browser, $"/SLAConditions/All?slaDefinitionId={sla}&actionType=Start"))["Id"];
        await Reopen($"/SLAConditions/Edit?id={slaCondition}", "UserAssigneeGroupIds", group, ofGroup);
    }

    [Fact]
    public async Task RuleAndSlaConditions_OnADictionaryAttributeOfTheReportersOrganization_AreCreatedAndReopened()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // An organization attribute of a seeded dictionary, placed on the organization form.
        var (dictionary, value) = await FirstDictionaryValueAsync(browser);
        var name = "OrgKind" + Guid.NewGuid().ToString("N")[..6];
        // DataTypeId 5 with ControlTypeId 6, the same pair the issue dictionary attributes below
        // use, ties the attribute to that dictionary.
        await SubmitAsync(browser, "/OrganizationAttributes/Create", "/OrganizationAttributes/Create", new()
        {
            ["Attribute.Name"] = name, ["Attribute.Label.Entries[0].Text"] = name, ["Attribute.Label.Entries[1].Text"] = name,
            ["Attribute.DataTypeId"] = "5", ["Attribute.ControlTypeId"] = "6", ["Attribute.DictionaryDefinitionId"] = dictionary,
        });
        // The form definition whose Type is Organization; Single requires exactly one.
        var formId = Guid.Parse((await RowsAsync(browser, "/FormDefinitions/All")).Single(x => x["Type"]!.Value<int>() == (int)Pelbefen.Shared.FormDefinitionType.Organization)["Id"]!.ToString());
        // The form's current attributes, read from the Details model; the finally saves this list
        // back.
        var form = Assert.IsType<WebConsole::Pelbefen.Web.Console.Models.Core.FormDefinition.FormDetailsVM>(Assert.IsType<ViewResult>(await console.CallAsync<FormDefinitionsController, IActionResult>(c => c.Details(formId))).Model).Attributes;
        // AssignAttribute's model lists the attributes that can be placed on the form; the new one
        // is picked by its name.
        var offered = (WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.SelectAttributeFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<OrganizationAttributesController, IActionResult>(c => c.AssignAttribute(formId))).Model!;
        var attribute = offered.Attributes.Single(x => x.Name == name);
        // Save assigns the controller a UrlHelper built from its own ControllerContext, then calls
        // SaveAttributes with the complete list the form is to hold.
        Task<IActionResult> Save(List<WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM> attributes) => console.CallAsync<OrganizationAttributesController, IActionResult>(c =>
            { c.Url = new Microsoft.AspNetCore.Mvc.Routing.UrlHelper(c.ControllerContext); return c.SaveAttributes(formId, null, attributes, "/", null, ""); });
        // The new attribute is appended to the existing list in section 1 at order 99.
        await Save(form.Append(new() { Attribute = attribute, Label = name, LayoutSectionNumber = 1, LayoutOrderIndex = 99 }).ToList());
        try
        {
            // One condition serves both the rule and the SLA: IN on the new attribute with the
            // dictionary's first value.
            var condition = new Dictionary<string, string> { ["Name"] = "Of the kind", ["Operator"] = "IN", ["LeftOperandAttributeId"] = attribute.Id.ToString()!, ["DictionaryValues"] = value };
            var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0", Empty())).Content.ReadAsStringAsync());
            var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create", new()
                { ["Name"] = "Organization kind rule BL", ["TriggeringEventId"] = events.Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString(), ["IsActive"] = "false" }))["Id"]!.ToString();
            // Condition type 36 on the rule; its Edit page only has to answer 200.
            await SubmitAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=36&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create", condition);
            var ruleCondition = Assert.Single(await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}"))["Id"];
            Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/RuleConditions/Edit?id={ruleCondition}&module=HelpDesk")).StatusCode);

            var schedule = (await RowsAsync(browser, "/ScheduleDefinitions/All")).First()["Id"]!.ToString();
            var slaName = "SLA of organization kind " + Guid.NewGuid().ToString("N")[..6];
            await SubmitAsync(browser, "/SLADefinitions/Create", "/SLADefinitions/Create", new()
            {
                ["Name.Entries[0].Text"] = slaName, ["Name.Entries[1].Text"] = slaName,
                ["DurationHours"] = "4", ["ScheduleDefinitionId"] = schedule, ["SLAAction"] = "Resolution", ["IsActive"] = "false",
            });
            var sla = (await RowsAsync(browser, "/SLADefinitions/All")).Single(x => (string?)x["NameTranslated"] == slaName)["Id"]!.ToString();
            // The same type 36 as an SLA start condition.
            await SubmitAsync(browser, $"/SLAConditions/Create?actionTypeId=0&conditionTypeId=36&slaDefinitionId={sla}", "/SLAConditions/Create", condition);
            var slaCondition = Assert.Single(await RowsAsync(browser, $"/SLAConditions/All?slaDefinitionId={sla}&actionType=Start"))["Id"];
            Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync($"/SLAConditions/Edit?id={slaCondition}")).StatusCode);
        }
        finally
        {
            // Saving the original list takes the attribute off the organization form again.
            await Save(form);
        }
    }

    [Fact]
    public async Task IssueRule_OnTheRestoredIssueEvent_RunsItsActionWhenAnIssueIsRestored()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var category = await CreateIssueCategoryAsync(browser, "Restore BL");
        // The events the rule editor of the service desk offers for issues.
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0&businessObject=0", Empty())).Content.ReadAsStringAsync());
        // The event whose Code equals EventType.RestoredIssue, among the service desk's issue
        // events.
        var restored = events.Single(x => x["Code"]!.Value<int>() == (int)Pelbefen.Shared.EventType.RestoredIssue)["Id"]!.ToString();
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "On restore BL", ["TriggeringEventId"] = restored, ["IsActive"] = "true" }))["Id"]!.ToString();
        var subject = "After restore " + Guid.NewGuid().ToString("N")[..8];
        // No conditionId, so the action hangs directly on the rule.
        var action = await SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId=11&module=0&businessObject=0&runOnTrue=true&ruleId={rule}",
            "/RuleActionDefinitions/Create", new() { ["Name"] = "Follow-up on restore BL", ["IsQueuable"] = "false", ["IssueTypeCode"] = Pelbefen.Shared.IssueTypeCode.Incident.ToString(), ["Subject"] = subject });
        Assert.Equal(true, action["Succeed"]?.Value<bool>());
        try
        {
            var issue = await CreateIssueAsync(browser, category, "Cancelled, then restored BL");
            // The same form content, holding only the issue's Id, is posted to Cancel and then to
            // Restore.
            var id = new FormUrlEncodedContent(new Dictionary<string, string> { ["Id"] = issue });
            Assert.Equal(true, JObject.Parse(await (await browser.PostAsync("/Issues/Cancel", id)).Content.ReadAsStringAsync())["Succeed"]?.Value<bool>());
            // Creating and cancelling the issue must not have produced the follow-up.
            Assert.DoesNotContain(await RowsAsync(browser, "/Issues/AllForGrid"), x => (string?)x["Subject"] == subject);

            Assert.Equal(true, JObject.Parse(await (await browser.PostAsync("/Issues/Restore", id)).Content.ReadAsStringAsync())["Succeed"]?.Value<bool>());
            // Restoring produces exactly one follow-up.
            Assert.Single(await RowsAsync(browser, "/Issues/AllForGrid"), x => (string?)x["Subject"] == subject);
        }
        finally
        {
            await SubmitAsync(browser, $"/RuleDefinitions/Edit?id={rule}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
        }
    }

    [Fact]
    public async Task IssueRule_WithAnAddWorkTimeActionMadeThroughItsDialog_AddsItsWorkTimeToTheNewIssue()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var category = await CreateIssueCategoryAsync(browser, "Work time BL");
        // A new issue takes work logged beyond its age only where the service desk settings allow it.
        await console.CallAsync<ConfigurationsController, IActionResult>(async c =>
        {
            var settings = await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().Configuration.GetIssueGeneralConfiguration();
            settings.AllowWorkLogEntryExceedingIssueDuration = true;
            return await c.IssueGeneral(settings);
        });
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0&businessObject=0", Empty())).Content.ReadAsStringAsync());
        var newIssue = events.Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString();
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "Work time rule BL", ["TriggeringEventId"] = newIssue, ["IsActive"] = "true" }))["Id"]!.ToString();
        // The first work-log type; GetAll answers a bare JSON array.
        var workLogType = JArray.Parse(await browser.GetStringAsync("/WorkLogTypes/GetAll")).First()["Id"]!.ToString();

        // The address the select dialog hands on for "Add issue work time": its seeded code and the module by name.
        var action = await SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId=145&ruleId={rule}&runOnTrue=true&module=HelpDesk", "/RuleActionDefinitions/Create", new()
        {
            ["Name"] = "Log work BL", ["IsQueuable"] = "false", ["WorklogTypeId"] = workLogType, ["WorkTimeStr"] = "1:30",
            ["WorkTimeMode"] = "manual", ["WorkLogTypeMode"] = "manual", ["CreatedDateMode"] = "none",
        });
        Assert.Equal(true, action["Succeed"]?.Value<bool>());
        // The rule holds exactly one action, stored with code 145.
        Assert.Equal(145, Assert.Single(await RowsAsync(browser, $"/RuleDefinitions/AllRelatedActions?ruleId={rule}"))["ActionCode"]!.Value<int>());
        try
        {
            var issue = await CreateIssueAsync(browser, category, "Needs work logged BL");
            // All work logs; the new issue's entry must carry a WorkTime of 90, which is the
            // posted "1:30" read as one hour and thirty minutes.
            var workLogs = await RowsAsync(browser, "/IssueWorkLogs/All");
            Assert.Contains(workLogs, x => x["IssueId"]!.ToString() == issue && x["WorkTime"]!.Value<int>() == 90);
        }
        finally
        {
            await SubmitAsync(browser, $"/RuleDefinitions/Edit?id={rule}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
        }
    }

    [Fact]
    public async Task SlaDefinition_StartsOnAnIssueOfItsCategory_AndTheIssueShowsItsSla()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var category = await CreateIssueCategoryAsync(browser, "SLA BL");
        var schedule = (await RowsAsync(browser, "/ScheduleDefinitions/All")).First()["Id"]!.ToString();
        var name = "SLA of category " + Guid.NewGuid().ToString("N")[..6];
        // A two-hour resolution SLA, active so that new issues can receive it.
        await SubmitAsync(browser, "/SLADefinitions/Create", "/SLADefinitions/Create", new()
        {
            ["Name.Entries[0].Text"] = name, ["Name.Entries[1].Text"] = name,
            ["DurationHours"] = "2", ["ScheduleDefinitionId"] = schedule, ["SLAAction"] = "Resolution", ["IsActive"] = "true",
        });
        var sla = (await RowsAsync(browser, "/SLADefinitions/All")).Single(x => (string?)x["NameTranslated"] == name)["Id"]!.ToString();
        // Action type 0 with condition type 0 on the category makes the SLA start for the
        // category's issues.
        await SubmitAsync(browser, $"/SLAConditions/Create?actionTypeId=0&conditionTypeId=0&slaDefinitionId={sla}", "/SLAConditions/Create",
            new() { ["Name"] = "Of the category", ["Operator"] = "IN", ["IssueCategoryIds"] = category });

        var issue = await CreateIssueAsync(browser, category, "Needs an SLA BL");

        // The issue's SLA history must list this SLA under the action name Resolution right after
        // creation.
        var history = await RowsAsync(browser, $"/Issues/GetIssueSLAHistory?issueId={issue}");
        Assert.Contains(history, x => (string?)x["SLAName"] == name && (string?)x["SLAActionName"] == "Resolution");

        // The updater's pass counts the SLA on the seeded working-week schedule: a due date within the next days.
        await console.Api.Services.GetRequiredService<Pelbefen.BusinessLogic.Services.HelpDesk.Issues.IssueSLAUpdater>()
            .DoWorkAsync(CancellationToken.None, new OnePassHost());
        // The issue is read with its SLA data through the API client.
        var shown = await console.CallAsync<IssuesController, Pelbefen.Web.DTO.HelpDesk.Issue.IssueDto>(c =>
            c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().Issues.WithSLA().GetAsync(Guid.Parse(issue)));
        // Exactly one SLA on the issue, due between now and seven days on; DateTime.Now sits on
        // both ends of the range.
        Assert.InRange(Assert.Single(shown.IssueSLA).DueDate!.Value, DateTime.Now, DateTime.Now.AddDays(7));
    }

    [Fact]
    public async Task IssueCreatedFromAPost_ShowsThePostAsRelated_OnceTheFormHoldsTheKnowledgeBasePostAttribute()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (kb, kbCategory) = await CreateBaseAndCategoryAsync(browser, "KB issue BL");
        var post = (await CreatePostAsync(browser, kb, kbCategory, await StatusIdAsync(browser, 0), "Printer jams"))["Id"]!.ToString();
        var category = await CreateIssueCategoryAsync(browser, "KB issue BL");

        // The administrator places the seeded "Knowledge base post" attribute on the category's issue form (form designer).
        var formId = Assert.IsType<IssueFormVM>(Assert.IsType<PartialViewResult>(await console.CallAsync<IssuesController, IActionResult>(c => c.CreateForm(null, Guid.Parse(category), null, null, null, null, null, null, null))).Model).FormId!.Value;
        // The form's current attributes, kept for the finally.
        var form = Assert.IsType<WebConsole::Pelbefen.Web.Console.Models.Core.FormDefinition.FormDetailsVM>(Assert.IsType<ViewResult>(await console.CallAsync<HelpdeskFormDefinitionsController, IActionResult>(c => c.Details(formId))).Model).Attributes;
        var offered = (WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.SelectAttributeFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<IssueAttributesController, IActionResult>(c => c.AssignAttribute(formId))).Model!;
        // The attribute whose system code is IssueKnowledgeBasePost, among those the form can
        // take.
        var attribute = offered.Attributes.Single(x => x.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueKnowledgeBasePost);
        Task<IActionResult> Save(List<WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM> attributes) => console.CallAsync<IssueAttributesController, IActionResult>(c =>
            { c.Url = new Microsoft.AspNetCore.Mvc.Routing.UrlHelper(c.ControllerContext); return c.SaveAttributes(formId, null, attributes, "/", null, ""); });
        // The attribute is appended in section 1 at order 99.
        await Save(form.Append(new() { Attribute = attribute, Label = "Knowledge base post", LayoutSectionNumber = 1, LayoutOrderIndex = 99 }).ToList());
        try
        {
            // The data query holds escaped JSON naming the post, so for a post P the form address
            // ends "&data=" plus the escaped {"knowledgeBasePostId":"P"}; CreateIssueAsync appends
            // it to both the GET and the form address.
            var issue = await CreateIssueAsync(browser, category, "From a post BL", "&data=" + Uri.EscapeDataString($"{{\"knowledgeBasePostId\":\"{post}\"}}"));

            var shown = await console.CallAsync<IssuesController, Pelbefen.Web.DTO.HelpDesk.Issue.IssueDto>(c =>
                c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().Issues.WithKnowledgeBasePosts().GetAsync(Guid.Parse(issue)));
            // The issue read with its posts lists exactly this post.
            Assert.Equal(post, Assert.Single(shown.KnowledgeBasePostIds).ToString());
        }
        finally
        {
            // Saving the original list takes the attribute off the form again.
            await Save(form);
        }
    }

    [Fact]
    public async Task Workflow_WithAStartConditionOnACategory_IsFollowedByAnIssueOfThatCategory()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var category = await CreateIssueCategoryAsync(browser, "Workflow BL");
        var name = "Workflow of category " + Guid.NewGuid().ToString("N")[..6];
        // An active workflow under a random name.
        await SubmitAsync(browser, "/Workflows/Create", "/Workflows/Create", new() { ["Name"] = name, ["IsActive"] = "true" });
        var workflow = (await RowsAsync(browser, "/Workflows/All")).Single(x => (string?)x["Name"] == name)["Id"]!.ToString();
        // One stage gives the workflow somewhere to place the issue.
        await SubmitAsync(browser, $"/Workflows/CreateNode?workflowId={workflow}&nodeType=Stage&x=10&y=10", "/Workflows/CreateNode",
            new() { ["Name.Entries[0].Text"] = "Triage", ["Name.Entries[1].Text"] = "Triage" });
        // Workflow condition type 0 with this category; the reply's flag is the lower-case
        // "success".
        var started = await SubmitAsync(browser, $"/Workflows/CreateCondition?conditionTypeId=0&workflowId={workflow}", "/Workflows/CreateCondition",
            new() { ["Name"] = "Of the category", ["Operator"] = "IN", ["IssueCategoryIds"] = category });
        Assert.Equal(true, started["success"]?.Value<bool>());

        var issue = await CreateIssueAsync(browser, category, "Follows a workflow BL");

        // Details is called on the controller itself with the localizer from its request services;
        // its model's Issue carries the workflow and stage ids.
        var details = await console.CallAsync<IssuesController, IActionResult>(c => c.Details(Guid.Parse(issue), null,
            c.HttpContext.RequestServices.GetRequiredService<Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<WebConsole::Pelbefen.Web.Console.Models.SharedResource>>()));
        var shown = Assert.IsType<IssueDetailsVM>(Assert.IsType<ViewResult>(details).Model).Issue;
        Assert.Equal(workflow, shown.WorkflowId.ToString());
        // The issue stands on a stage, not only in the workflow.
        Assert.NotNull(shown.WorkflowStageId);
    }

    [Fact]
    public async Task KnowledgeBasePost_IsPublished_ThenArchived_ByTheDefaultRules()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (kb, category) = await CreateBaseAndCategoryAsync(browser, "KB publish BL");
        // A post at status code 0.
        var post = (await CreatePostAsync(browser, kb, category, await StatusIdAsync(browser, 0), "Published article"))["Id"]!.ToString();

        // Publish answers JSON with a Succeed flag.
        var published = JObject.Parse(await (await browser.PostAsync($"/KnowledgeBasePosts/Publish?id={post}", Empty())).Content.ReadAsStringAsync());
        Assert.Equal(true, published["Succeed"]?.Value<bool>());
        // The post then reads status code 4, and after Archive code 6; PostStatusAsync reads the
        // code from the article object.
        Assert.Equal(4, await PostStatusAsync(browser, post));

        // Archive only needs a success status code.
        var archived = await browser.PostAsync($"/KnowledgeBasePosts/Archive?id={post}", Empty());
        Assert.True(archived.IsSuccessStatusCode);
        Assert.Equal(6, await PostStatusAsync(browser, post));
    }

    private static async Task<(string Kb, string Category)> CreateBaseAndCategoryAsync(HttpClient browser, string name)
    {
        // Both name entries of the base are the given name; the base is then found by translated
        // name, so a second base of the same name makes Single throw.
        await SubmitAsync(browser, "/KnowledgeBases/Create", "/KnowledgeBases/Create", new() { ["Name.Entries[0].Text"] = name, ["Name.Entries[1].Text"] = name });
        var kb = (await RowsAsync(browser, "/KnowledgeBases/All")).Single(x => (string?)x["NameTranslated"] == name)["Id"]!.ToString();
        // One category named after the base plus " category".
        await SubmitAsync(browser, $"/KnowledgeBaseCategories/Create?knowledgeBaseId={kb}", "/KnowledgeBaseCategories/Create",
            new() { ["Name.Entries[0].Text"] = name + " category", ["Name.Entries[1].Text"] = name + " category" });
        var categories = JArray.Parse(await (await browser.GetAsync($"/KnowledgeBaseCategories/GetWritableForPost?baseId={kb}")).Content.ReadAsStringAsync());
        // The new base's writable list for the admin holds just that category; its id is read from
        // the lower-case "id" key.
        return (kb, Assert.Single(categories)["id"]!.ToString());
    }

    [Fact]
    public async Task KnowledgeBasePostAttribute_IsCreated_Listed_AndRelabelled()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // A random name keeps the attribute unique; it is the lookup key throughout the test.
        var name = "Version" + Guid.NewGuid().ToString("N")[..6];
        // DataTypeId is posted by name here and ControlTypeId as a number; the reply's flag is the
        // lower-case "success".
        var created = await SubmitAsync(browser, "/KnowledgeBasePostAttributes/Create", "/KnowledgeBasePostAttributes/Create", new()
        {
            ["Attribute.Name"] = name, ["Attribute.Label.Entries[0].Text"] = "Version", ["Attribute.Label.Entries[1].Text"] = "Version",
            ["Attribute.DataTypeId"] = "String", ["Attribute.ControlTypeId"] = "0", ["Attribute.IsVisibleOutsideForm"] = "true",
        });
        Assert.Equal(true, created["success"]?.Value<bool>());
        var id = (await RowsAsync(browser, "/KnowledgeBasePostAttributes/All")).Single(x => (string?)x["Name"] == name)["Id"]!.ToString();

        // Only the types and labels are given; the name and other fields travel as the Edit dialog
        // renders them.
        var edited = await SubmitAsync(browser, $"/KnowledgeBasePostAttributes/Edit?id={id}", "/KnowledgeBasePostAttributes/Edit", new()
        {
            ["Attribute.DataTypeId"] = "String", ["Attribute.ControlTypeId"] = "0",
            ["Attribute.Label.Entries[0].Text"] = "Product version", ["Attribute.Label.Entries[1].Text"] = "Product version",
        });
        Assert.Equal(true, edited["success"]?.Value<bool>());
        // Under the same name, the translated label now reads the new text.
        Assert.Equal("Product version", (await RowsAsync(browser, "/KnowledgeBasePostAttributes/All")).Single(x => (string?)x["Name"] == name)["LabelTranslated"]!.ToString());
    }

    [Fact]
    public async Task RuleAndSlaConditions_OfEachEditorShape_AreSavedFromTheirDialogs_AndReopenWithTheirValues()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0", Empty())).Content.ReadAsStringAsync());
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create", new()
            { ["Name"] = "Condition editors rule BL", ["TriggeringEventId"] = events.Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString(), ["IsActive"] = "false" }))["Id"]!.ToString();
        // The created-date attribute's id, read through the API client.
        var createdDate = await CreatedDateAttributeAsync();
        // The first numeric organization attribute, used by the threshold kinds.
        var numeric = (await RowsAsync(browser, "/OrganizationAttributes/GetAllNumericAttributes")).First()["Id"]!.ToString();

        // One kind of each editor: a search phrase, an attribute with a threshold, a date difference, a time of day, a time with its unit,
        // a yes/no value, a person of the issue, a reporter's field and its values, an HTTP status code range.
        var kinds = new (int Kind, Dictionary<string, string> Fields)[]
        {
            (5, new() { ["Operator"] = "CONTAINS", ["SearchedPhrase"] = "printer" }),
            (35, new() { ["Operator"] = ">", ["LeftOperandAttributeId"] = numeric, ["ThresholdValue"] = "5" }),
            (21, new() { ["Operator"] = "<=", ["LeftArgument.LeftSubstractionAttributeDateTimeNow"] = "true", ["LeftArgument.RightSubstractionAttributeId"] = createdDate, ["RightArgument.ThresholdValue"] = "10", ["RightArgument.TimeUnit"] = "day" }),
            (45, new() { ["Operator"] = ">", ["ThresholdTimeValue"] = "08:30" }),
            (10, new() { ["Operator"] = "<", ["FieldName"] = "IssueSLA.Resolution.RemainingTime.Seconds", ["ThresholdValue"] = "2", ["TimeUnit"] = "h" }),
            (26, new() { ["Operator"] = "=", ["Value"] = "true" }),
            (115, new() { ["Operator"] = "IS", ["PersonRelatedWithIssueInContext"] = "2" }),
            (38, new() { ["Operator"] = "IN", ["FieldName"] = "IssueReporterUserEmail", ["Values"] = "reporter@example.com" }),
            (114, new() { ["Operator"] = ">=", ["FirstValue"] = "200", ["SecondOperator"] = "<", ["SecondValue"] = "300" }),
        };
        // Each kind becomes a new condition on the same rule, named "Kind N" so that its row can
        // be told apart.
        foreach (var (kind, fields) in kinds)
        {
            // SubmitConditionAsync first requires every field name to appear in the rendered
            // dialog.
            var reply = await SubmitConditionAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId={kind}&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create", $"Kind {kind}", fields);
            // SingleOrDefault lets the failure message carry the reply when a kind was refused.
            var condition = (await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}")).SingleOrDefault(x => (string?)x["Name"] == $"Kind {kind}");
            Assert.True(condition != null, $"kind {kind} is not stored: {reply}");
            // Each field must come back from Edit with its value, as an input, a ticked box or a
            // selected first option.
            var (_, edit) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/RuleConditions/Edit?id={condition!["Id"]}&module=HelpDesk"));
            foreach (var (name, value) in fields)
                Assert.True(FormHolds(edit, name, value), $"kind {kind} reopens without {name} = {value}");
        }

        // The SLA's condition dialog offers the kinds its controller handles under other names (organization attribute, dictionary, bit).
        var schedule = (await RowsAsync(browser, "/ScheduleDefinitions/All")).First()["Id"]!.ToString();
        // An inactive SLA under a random name holds the SLA condition.
        var slaName = "SLA of condition editors " + Guid.NewGuid().ToString("N")[..6];
        await SubmitAsync(browser, "/SLADefinitions/Create", "/SLADefinitions/Create", new()
            { ["Name.Entries[0].Text"] = slaName, ["Name.Entries[1].Text"] = slaName, ["DurationHours"] = "4", ["ScheduleDefinitionId"] = schedule, ["SLAAction"] = "Resolution", ["IsActive"] = "false" });
        var sla = (await RowsAsync(browser, "/SLADefinitions/All")).Single(x => (string?)x["NameTranslated"] == slaName)["Id"]!.ToString();
        // The SLA's type picker must offer each of these kinds as an option value.
        var (_, offered) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/SLAConditions/SelectSLAConditionType"));
        // A decimal threshold of 7.5 on the numeric organization attribute.
        var slaFields = new Dictionary<string, string> { ["Operator"] = "<=", ["LeftOperandAttributeId"] = numeric, ["ThresholdValue"] = "7.5" };
        foreach (var kind in new[] { 16, 19, 20, 34, 35, 36 })
            Assert.Contains($"<option value=\"{kind}\"", offered);
        // Kind 35 as a start condition, action type 0.
        await SubmitConditionAsync(browser, $"/SLAConditions/Create?actionTypeId=0&conditionTypeId=35&slaDefinitionId={sla}", "/SLAConditions/Create", "Organization threshold", slaFields);
        // The condition is read back through the Start listing.
        var slaCondition = Assert.Single(await RowsAsync(browser, $"/SLAConditions/All?slaDefinitionId={sla}&actionType=Start"))["Id"];
        var (_, slaEdit) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/SLAConditions/Edit?id={slaCondition}"));
        foreach (var (name, value) in slaFields)
            Assert.True(FormHolds(slaEdit, name, value), $"the SLA condition reopens without {name} = {value}");
    }

    [Fact]
    public async Task IssueRule_OnASubjectPhrase_AndADateDifference_RunsItsActionOnlyForAnIssueThatMatchesBoth()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var category = await CreateIssueCategoryAsync(browser, "Subject rule BL");
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0&businessObject=0", Empty())).Content.ReadAsStringAsync());
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "Toner rule BL", ["TriggeringEventId"] = events.Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString(), ["IsActive"] = "true" }))["Id"]!.ToString();
        // The phrase is lower-case and the matching subject below upper-cases it, so CONTAINS is
        // expected to ignore case: "toner1a2b3c" against "Out of TONER1A2B3C BL".
        var phrase = "toner" + Guid.NewGuid().ToString("N")[..6];
        // A random follow-up subject to count in the issue grid.
        var followUp = "Order supplies " + Guid.NewGuid().ToString("N")[..8];
        try
        {
            await SubmitConditionAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=5&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create",
                "Subject names the phrase", new() { ["Operator"] = "CONTAINS", ["SearchedPhrase"] = phrase });
            // The subject condition's id; the date condition goes beneath it.
            var subject = Assert.Single(await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}"))["Id"]!.ToString();
            // Now minus the issue's created date is under one day.
            await SubmitConditionAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=21&ruleId={rule}&conditionId={subject}&checkOnTrue=true", "/RuleConditions/Create",
                "Created today", new() { ["Operator"] = "<", ["LeftArgument.LeftSubstractionAttributeDateTimeNow"] = "true", ["LeftArgument.RightSubstractionAttributeId"] = await CreatedDateAttributeAsync(), ["RightArgument.ThresholdValue"] = "1", ["RightArgument.TimeUnit"] = "day" });
            // The date condition, found by name among the rule's two.
            var created = (await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}")).Single(x => (string?)x["Name"] == "Created today")["Id"]!.ToString();
            // The action hangs under the date condition, which hangs under the subject condition,
            // so both must hold for the follow-up.
            var action = await SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId=11&module=0&businessObject=0&runOnTrue=true&ruleId={rule}&conditionId={created}",
                "/RuleActionDefinitions/Create", new() { ["Name"] = "Order supplies BL", ["IsQueuable"] = "false", ["IssueTypeCode"] = Pelbefen.Shared.IssueTypeCode.Incident.ToString(), ["Subject"] = followUp });
            Assert.Equal(true, action["Succeed"]?.Value<bool>());

            // An issue without the phrase gets no follow-up.
            await CreateIssueAsync(browser, category, "The printer jams BL");
            Assert.DoesNotContain(await RowsAsync(browser, "/Issues/AllForGrid"), x => (string?)x["Subject"] == followUp);

            await CreateIssueAsync(browser, category, $"Out of {phrase.ToUpperInvariant()} BL");
            // An issue made now with the phrase gets exactly one.
            Assert.Single(await RowsAsync(browser, "/Issues/AllForGrid"), x => (string?)x["Subject"] == followUp);
        }
        finally
        {
            await SubmitAsync(browser, $"/RuleDefinitions/Edit?id={rule}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
        }
    }

    [Fact]
    public async Task IssueRule_OnAnIssueDictionaryAttributeInAValue_RunsItsActionOnlyForAnIssueOfThatValue_AndEveryIssueIsCreated()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var category = await CreateIssueCategoryAsync(browser, "Case size rule BL");
        // A dictionary of two sizes and an issue attribute of it (single select), placed on the category's issue form.
        var name = "CaseSize" + Guid.NewGuid().ToString("N")[..6];
        // A new dictionary with two values, Big and Small.
        await SubmitAsync(browser, "/DictionaryDefinitions/Create", "/DictionaryDefinitions/Create", new() { ["Name"] = name, ["Values[0].Value"] = "Big", ["Values[1].Value"] = "Small" });
        var dictionary = (await RowsAsync(browser, "/DictionaryDefinitions/All")).Single(x => (string?)x["Name"] == name)["Id"]!.ToString();
        // Maps each value's text to its id.
        var sizes = JArray.Parse(await browser.GetStringAsync($"/DictionaryDefinitions/Values?dictionaryDefinitionId={dictionary}")).ToDictionary(x => x["Value"]!.ToString(), x => x["Id"]!.ToString());
        // An issue attribute on that dictionary, with the same data and control type pair as
        // elsewhere.
        await SubmitAsync(browser, "/IssueAttributes/Create", "/IssueAttributes/Create", new()
        {
            ["Attribute.Name"] = name, ["Attribute.Label.Entries[0].Text"] = name, ["Attribute.Label.Entries[1].Text"] = name,
            ["Attribute.DataTypeId"] = "5", ["Attribute.ControlTypeId"] = "6", ["Attribute.DictionaryDefinitionId"] = dictionary,
        });
        var formId = Assert.IsType<IssueFormVM>(Assert.IsType<PartialViewResult>(await console.CallAsync<IssuesController, IActionResult>(c => c.CreateForm(null, Guid.Parse(category), null, null, null, null, null, null, null))).Model).FormId!.Value;
        var form = Assert.IsType<WebConsole::Pelbefen.Web.Console.Models.Core.FormDefinition.FormDetailsVM>(Assert.IsType<ViewResult>(await console.CallAsync<HelpdeskFormDefinitionsController, IActionResult>(c => c.Details(formId))).Model).Attributes;
        var offered = (WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.SelectAttributeFormVM)Assert.IsType<PartialViewResult>(await console.CallAsync<IssueAttributesController, IActionResult>(c => c.AssignAttribute(formId))).Model!;
        var attribute = offered.Attributes.Single(x => x.Name == name);
        Task<IActionResult> Save(List<WebConsole::Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM> attributes) => console.CallAsync<IssueAttributesController, IActionResult>(c =>
            { c.Url = new Microsoft.AspNetCore.Mvc.Routing.UrlHelper(c.ControllerContext); return c.SaveAttributes(formId, null, attributes, "/", null, ""); });
        // The attribute is appended to the category's form; the finally saves the original list
        // back.
        await Save(form.Append(new() { Attribute = attribute, Label = name, LayoutSectionNumber = 1, LayoutOrderIndex = 99 }).ToList());
        // A "new issue" rule: the attribute IN Big adds a follow-up issue.
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0", Empty())).Content.ReadAsStringAsync());
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "Case size rule BL", ["TriggeringEventId"] = events.Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString(), ["IsActive"] = "true" }))["Id"]!.ToString();
        var followUp = "Big case " + Guid.NewGuid().ToString("N")[..8];
        try
        {
            await SubmitConditionAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=19&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create",
                "Of a big case", new() { ["Operator"] = "IN", ["LeftOperandAttributeId"] = attribute.Id.ToString()!, ["DictionaryValues"] = sizes["Big"] });
            var condition = Assert.Single(await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}"))["Id"]!.ToString();
            var action = await SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId=11&module=0&businessObject=0&runOnTrue=true&ruleId={rule}&conditionId={condition}",
                "/RuleActionDefinitions/Create", new() { ["Name"] = "Big case BL", ["IsQueuable"] = "false", ["IssueTypeCode"] = Pelbefen.Shared.IssueTypeCode.Incident.ToString(), ["Subject"] = followUp });
            Assert.Equal(true, action["Succeed"]?.Value<bool>());

            // The category's issue form, loaded for its field names and reused as the form address
            // of each post.
            var formUrl = $"/Issues/CreateForm?issueCategoryId={category}";
            var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(formUrl));
            // The subject field's index comes from the label reading Topic: a label for
            // "Attributes_3__value" gives "Attributes[3].StringValue".
            var topic = $"Attributes[{Regex.Match(page, "<label for=\"Attributes_(\\d+)__value\"[^>]*>Topic").Groups[1].Value}].StringValue";
            // The index of the new attribute, taken from its rendered hidden Name input.
            var index = Regex.Match(page, $"name=\"Attributes\\[(\\d+)\\]\\.Attribute\\.Name\" value=\"{name}\"").Groups[1].Value;
            // The select's own name at that index, with or without the trailing s, taken as
            // rendered.
            var size = Regex.Match(page, $"<select[^>]*name=\"(Attributes\\[{index}\\]\\.DictionaryValueIds?)\"").Groups[1].Value;
            // Three issues: no size, Small, then Big; the follow-up count is cumulative, so it
            // reads 0, 0, then 1.
            foreach (var (subject, value) in new[] { ("A case of no size BL", (string?)null), ("A small case BL", sizes["Small"]), ("A big case BL", sizes["Big"]) })
            {
                var values = new Dictionary<string, string> { [topic] = subject };
                // SubmitAsync replays only input elements, so leaving the select out posts no size
                // at all.
                if (value != null)
                    values[size] = value;
                var created = await SubmitAsync(browser, formUrl, "/Issues/Create", values);
                // Every issue must be created, whatever its size.
                Assert.True(created["success"]?.Value<bool>() == true, $"{subject}: {created}");
                Assert.Equal(value == sizes["Big"] ? 1 : 0, (await RowsAsync(browser, "/Issues/AllForGrid")).Count(x => (string?)x["Subject"] == followUp));
            }
        }
        finally
        {
            // The rule goes off first, then the form gets its original attributes back.
            await SubmitAsync(browser, $"/RuleDefinitions/Edit?id={rule}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
            await Save(form);
        }
    }

    [Fact]
    public async Task RuleAndSlaConditions_OnAnIssueDictionaryAttribute_AndADocumentRelation_ReopenFromEditWithTheirValues()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // An issue dictionary attribute on no form, as the kind 19 dialog offers it.
        var (dictionary, value) = await FirstDictionaryValueAsync(browser);
        var name = "Size" + Guid.NewGuid().ToString("N")[..6];
        // An issue dictionary attribute that is placed on no form.
        await SubmitAsync(browser, "/IssueAttributes/Create", "/IssueAttributes/Create", new()
        {
            ["Attribute.Name"] = name, ["Attribute.Label.Entries[0].Text"] = name, ["Attribute.Label.Entries[1].Text"] = name,
            ["Attribute.DataTypeId"] = "5", ["Attribute.ControlTypeId"] = "6", ["Attribute.DictionaryDefinitionId"] = dictionary,
        });
        // Its id, found by name in GetAllDictionaryAttributes.
        var attribute = (await RowsAsync(browser, "/IssueAttributes/GetAllDictionaryAttributes")).Single(x => (string?)x["Name"] == name)["Id"]!.ToString();
        // The same condition fields serve the rule and the SLA.
        var ofSize = new Dictionary<string, string> { ["Operator"] = "IN", ["LeftOperandAttributeId"] = attribute, ["DictionaryValues"] = value };
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0", Empty())).Content.ReadAsStringAsync());
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create", new()
            { ["Name"] = "Issue dictionary rule BL", ["TriggeringEventId"] = events.Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString(), ["IsActive"] = "false" }))["Id"]!.ToString();
        await SubmitConditionAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=19&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create", "Of the size", ofSize);
        // Kind 67: the reporter has a document of the type, "Exists" ticked.
        var documentType = (await RowsAsync(browser, "/DocumentTypes/All")).First()["Id"]!.ToString();
        // Operator IS, person context 1, a document type and ResultValue true.
        var hasDocument = new Dictionary<string, string> { ["Operator"] = "IS", ["PersonAssignToIssueInContext"] = "1", ["DocumentTypeId"] = documentType, ["ResultValue"] = "true" };
        await SubmitConditionAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=67&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create", "Reporter has the document", hasDocument);
        var conditions = await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}");
        // Each condition is reopened by name; Edit must answer 200 and show every posted value.
        foreach (var (condition, fields) in new[] { ("Of the size", ofSize), ("Reporter has the document", hasDocument) })
        {
            var id = conditions.Single(x => (string?)x["Name"] == condition)["Id"]!.ToString();
            var (status, edit) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/RuleConditions/Edit?id={id}&module=HelpDesk"));
            Assert.Equal(HttpStatusCode.OK, status);
            foreach (var (field, expected) in fields)
                Assert.True(FormHolds(edit, field, expected), $"{condition} reopens without {field} = {expected}");
        }
        // The document relation is stored with the value its evaluator reads.
        var stored = await console.CallAsync<IssuesController, string>(async c => (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>()
            .RuleConditionDefinitions.GetAsync(Guid.Parse(conditions.Single(x => (string?)x["Name"] == "Reporter has the document")["Id"]!.ToString()))).RightOperandValue);
        // RightOperandValue is JSON whose ResultValue is true; the failure message shows the
        // stored text.
        Assert.True(JObject.Parse(stored)["ResultValue"]!.Value<bool>(), stored);

        var schedule = (await RowsAsync(browser, "/ScheduleDefinitions/All")).First()["Id"]!.ToString();
        var slaName = "SLA of issue dictionary " + Guid.NewGuid().ToString("N")[..6];
        await SubmitAsync(browser, "/SLADefinitions/Create", "/SLADefinitions/Create", new()
            { ["Name.Entries[0].Text"] = slaName, ["Name.Entries[1].Text"] = slaName, ["DurationHours"] = "4", ["ScheduleDefinitionId"] = schedule, ["SLAAction"] = "Resolution", ["IsActive"] = "false" });
        var sla = (await RowsAsync(browser, "/SLADefinitions/All")).Single(x => (string?)x["NameTranslated"] == slaName)["Id"]!.ToString();
        // Kind 19 again, as the SLA's start condition.
        await SubmitConditionAsync(browser, $"/SLAConditions/Create?actionTypeId=0&conditionTypeId=19&slaDefinitionId={sla}", "/SLAConditions/Create", "Of the size", ofSize);
        var slaCondition = Assert.Single(await RowsAsync(browser, $"/SLAConditions/All?slaDefinitionId={sla}&actionType=Start"))["Id"];
        var (slaStatus, slaEdit) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/SLAConditions/Edit?id={slaCondition}"));
        Assert.Equal(HttpStatusCode.OK, slaStatus);
        foreach (var (field, expected) in ofSize)
            Assert.True(FormHolds(slaEdit, field, expected), $"the SLA condition reopens without {field} = {expected}");
    }

    [Fact]
    public async Task RuleCondition_OnAnOrganizationDictionaryAttribute_PostedWithNothingPicked_AnswersItsMessage()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0", Empty())).Content.ReadAsStringAsync());
        // An inactive rule to receive the attempt.
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create", new()
            { ["Name"] = "Nothing picked rule BL", ["TriggeringEventId"] = events.Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString(), ["IsActive"] = "false" }))["Id"]!.ToString();
        // With its lists empty (nothing to pick), the dialog posts its attribute and DictionaryValues empty.
        var reply = await SubmitConditionAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=36&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create",
            "Nothing picked", new() { ["Operator"] = "IN", ["LeftOperandAttributeId"] = "", ["DictionaryValues"] = "" });
        // The post is refused with Succeed false, and its Html carries the message.
        Assert.Equal(false, reply["Succeed"]?.Value<bool>());
        Assert.Contains("Dictionary is required!", reply["Html"]!.ToString());
        // Nothing was stored on the rule.
        Assert.Empty(await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}"));
    }

    [Fact]
    public async Task IssueRule_OnTheTimeSinceTheCreatedDate_OfferedByTheDateDifferenceDialog_RunsOnANewIssue()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The issue sort list starts with the created date.
        var createdDate = await CreatedDateAttributeAsync();
        // The first sort attribute is named IssueCreatedDate.
        Assert.Equal("IssueCreatedDate", (await RowsAsync(browser, "/IssueAttributes/AllForSort")).First()["Name"]!.ToString());

        var category = await CreateIssueCategoryAsync(browser, "Created date rule BL");
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0&businessObject=0", Empty())).Content.ReadAsStringAsync());
        var rule = (await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=0", "/RuleDefinitions/Create",
            new() { ["Name"] = "Created date rule BL", ["TriggeringEventId"] = events.Single(x => x["Code"]!.Value<int>() == 66)["Id"]!.ToString(), ["IsActive"] = "true" }))["Id"]!.ToString();
        // A random lower-case phrase for the subject condition.
        var phrase = "aged" + Guid.NewGuid().ToString("N")[..6];
        var followUp = "Check the age " + Guid.NewGuid().ToString("N")[..8];
        try
        {
            await SubmitConditionAsync(browser, $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=5&ruleId={rule}&checkOnTrue=true", "/RuleConditions/Create",
                "Subject names the phrase", new() { ["Operator"] = "CONTAINS", ["SearchedPhrase"] = phrase });
            var subject = Assert.Single(await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}"))["Id"]!.ToString();
            // The date attributes the dialog's list offers, as its data action answers them.
            var formUrl = $"/RuleConditions/Create?module=HelpDesk&conditionTypeId=21&ruleId={rule}&conditionId={subject}&checkOnTrue=true";
            // The date-difference dialog, rendered under the subject condition.
            var (_, form) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(formUrl));
            // The attribute picker's input carries its data action address in HTML-encoded quotes;
            // the inner pattern takes the path from "/IssueAttributes/" up to the next "&", so
            // "&quot;/IssueAttributes/X&quot;" yields "/IssueAttributes/X".
            var list = Regex.Match(Regex.Match(form, "<input[^>]*name=\"LeftArgument.RightSubstractionAttributeId\"[^>]*>").Value, "&quot;(/IssueAttributes/[^&]*)&quot;").Groups[1].Value;
            // The created-date attribute must be among the rows that address answers.
            var created = (await RowsAsync(browser, list)).Single(x => x["Id"]!.ToString() == createdDate)["Id"]!.ToString();
            // Now minus the created date greater than 0 days; the issue made below is expected to
            // meet it.
            await SubmitConditionAsync(browser, formUrl, "/RuleConditions/Create", "Created before now", new()
                { ["Operator"] = ">", ["LeftArgument.LeftSubstractionAttributeDateTimeNow"] = "true", ["LeftArgument.RightSubstractionAttributeId"] = created, ["RightArgument.ThresholdValue"] = "0", ["RightArgument.TimeUnit"] = "day" });
            var condition = (await RowsAsync(browser, $"/RuleDefinitions/AllRelatedConditions?ruleId={rule}")).Single(x => (string?)x["Name"] == "Created before now")["Id"]!.ToString();
            var action = await SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId=11&module=0&businessObject=0&runOnTrue=true&ruleId={rule}&conditionId={condition}",
                "/RuleActionDefinitions/Create", new() { ["Name"] = "Check the age BL", ["IsQueuable"] = "false", ["IssueTypeCode"] = Pelbefen.Shared.IssueTypeCode.Incident.ToString(), ["Subject"] = followUp });
            Assert.Equal(true, action["Succeed"]?.Value<bool>());

            // The new issue carries the phrase, so both conditions are expected to hold and the
            // follow-up to exist exactly once.
            await CreateIssueAsync(browser, category, $"Printer {phrase} BL");
            Assert.Single(await RowsAsync(browser, "/Issues/AllForGrid"), x => (string?)x["Subject"] == followUp);
        }
        finally
        {
            await SubmitAsync(browser, $"/RuleDefinitions/Edit?id={rule}", "/RuleDefinitions/Edit", new() { ["IsActive"] = "false" });
        }
    }

    [Fact]
    public async Task SlaDefinition_StoppedByItsStopCondition_IsNoLongerRunning_AndKeepsItsDueDate()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var category = await CreateIssueCategoryAsync(browser, "SLA stop BL");
        var schedule = (await RowsAsync(browser, "/ScheduleDefinitions/All")).First()["Id"]!.ToString();
        var name = "SLA stopped " + Guid.NewGuid().ToString("N")[..6];
        // A two-hour Response SLA.
        await SubmitAsync(browser, "/SLADefinitions/Create", "/SLADefinitions/Create", new()
        {
            ["Name.Entries[0].Text"] = name, ["Name.Entries[1].Text"] = name,
            ["DurationHours"] = "2", ["ScheduleDefinitionId"] = schedule, ["SLAAction"] = "Response", ["IsActive"] = "true",
        });
        var sla = (await RowsAsync(browser, "/SLADefinitions/All")).Single(x => (string?)x["NameTranslated"] == name)["Id"]!.ToString();
        // It starts on an issue of the category, and its Stop condition holds from the start: the binder stops it in the same pass.
        foreach (var actionType in new[] { 0, 3 })
            await SubmitAsync(browser, $"/SLAConditions/Create?actionTypeId={actionType}&conditionTypeId=0&slaDefinitionId={sla}", "/SLAConditions/Create",
                new() { ["Name"] = "Of the category", ["Operator"] = "IN", ["IssueCategoryIds"] = category });

        var issue = await CreateIssueAsync(browser, category, "SLA stopped BL");

        // ReadAsync reads the issue with its SLAs through the API client and picks this
        // definition's row.
        Task<Pelbefen.Web.DTO.HelpDesk.IssueSLA.IssueSLADto> ReadAsync() => console.CallAsync<IssuesController, Pelbefen.Web.DTO.HelpDesk.IssueSLA.IssueSLADto>(async c =>
            (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().Issues.WithSLA().GetAsync(Guid.Parse(issue))).IssueSLA.Single(x => x.SLADefinitionId.ToString() == sla));
        var stopped = await ReadAsync();
        // Straight after creation the SLA stands Completed.
        Assert.Equal(Pelbefen.Shared.Helpdesk.IssueSLAStatus.Completed, stopped.SLAStatus);
        // The SLA progress widget's Html must not show the SLA as paused.
        var panel = JObject.Parse(await browser.GetStringAsync($"/Issues/GetWidget?elementId={issue}&panelType=SlaProgress&elementIsActive=true"))["Html"]!.ToString();
        Assert.DoesNotContain("Paused", panel);

        // Two seconds pass before the updater's pass, so a due date recounted from the current
        // time would differ from the one read before.
        await Task.Delay(TimeSpan.FromSeconds(2));
        await console.Api.Services.GetRequiredService<Pelbefen.BusinessLogic.Services.HelpDesk.Issues.IssueSLAUpdater>()
            .DoWorkAsync(CancellationToken.None, new OnePassHost());
        // The due date is unchanged by the pass.
        Assert.Equal(stopped.DueDate, (await ReadAsync()).DueDate);
    }

    [Fact]
    public async Task WorkflowCondition_EveryOfferedKindOpensItsDialog_AndAnUrgencyConditionReopensAsUrgency()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var name = "Workflow conditions " + Guid.NewGuid().ToString("N")[..6];
        // An inactive workflow under a random name.
        await SubmitAsync(browser, "/Workflows/Create", "/Workflows/Create", new() { ["Name"] = name, ["IsActive"] = "false" });
        var workflow = (await RowsAsync(browser, "/Workflows/All")).Single(x => (string?)x["Name"] == name)["Id"]!.ToString();

        // Each kind the select dialog offers is named and opens its editor (user has role, 30, answered 500).
        var (_, select) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Workflows/SelectConditionType"));
        // Each option's value and label; options with any extra attribute, such as selected, do
        // not match this pattern.
        var offered = Regex.Matches(select, "<option value=\"(\\d+)\">([^<]*)</option>");
        // At least one kind must be offered, so the loop cannot pass without checking anything.
        Assert.NotEmpty(offered);
        foreach (Match kind in offered)
        {
            Assert.False(string.IsNullOrEmpty(kind.Groups[2].Value), $"kind {kind.Groups[1].Value} has no label");
            // Each kind's dialog is opened as a diagram condition and must answer 200.
            var dialog = await browser.GetAsync($"/Workflows/CreateCondition?conditionTypeId={kind.Groups[1].Value}&workflowId={workflow}&conditionKind=DiagramCondition");
            Assert.True(dialog.StatusCode == HttpStatusCode.OK, $"kind {kind.Groups[1].Value} answers {dialog.StatusCode}");
        }

        var urgency = (await RowsAsync(browser, "/IssueUrgencies/All")).First()["Id"]!.ToString();
        // Kind 4 with an urgency list, posted as a diagram condition.
        var created = await SubmitConditionAsync(browser, $"/Workflows/CreateCondition?conditionTypeId=4&workflowId={workflow}&conditionKind=DiagramCondition",
            "/Workflows/CreateCondition", "Urgent BL", new() { ["Operator"] = "IN", ["IssueUrgencyIds"] = urgency });
        Assert.Equal(true, created["success"]?.Value<bool>());
        // The reply names the new condition under createdId.
        var id = created["createdId"]!.ToString();
        // The diagram-condition list holds the new condition.
        Assert.Contains(JArray.Parse(await browser.GetStringAsync("/Workflows/AllConditionsJson?conditionKind=DiagramCondition")), x => x["Id"]!.ToString() == id);
        var (_, edit) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Workflows/EditCondition?id={id}"));
        // Edit shows the urgency as a held input or the selected first option.
        Assert.True(FormHolds(edit, "IssueUrgencyIds", urgency), "the urgency condition reopens without its urgency");
    }

    [Fact]
    public async Task WorkflowNodes_StageActionFormAndRuleAction_AreMadeThroughTheirDialogs_AndReopenWithTheirValues()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // A random tag keeps workflow, node and form names unique.
        var tag = Guid.NewGuid().ToString("N")[..6];
        var name = "Workflow nodes " + tag;
        await SubmitAsync(browser, "/Workflows/Create", "/Workflows/Create", new() { ["Name"] = name, ["IsActive"] = "false" });
        var workflow = (await RowsAsync(browser, "/Workflows/All")).Single(x => (string?)x["Name"] == name)["Id"]!.ToString();
        await SubmitAsync(browser, $"/Workflows/CreateNode?workflowId={workflow}&nodeType=Stage&x=10&y=10", "/Workflows/CreateNode",
            new() { ["Name.Entries[0].Text"] = "Stage BL", ["Name.Entries[1].Text"] = "Stage BL" });
        // NodeAsync finds a node's id by name among the workflow's nodes; Single requires the name
        // to be unique.
        async Task<string> NodeAsync(string nodeName) =>
            (await RowsAsync(browser, $"/WorkflowDiagram/AllNodes?workflowId={workflow}")).Single(n => (string?)n["Name"] == nodeName)["Id"]!.ToString();
        // ReopenAsync returns the EditNode page's body.
        async Task<string> ReopenAsync(string node) => (await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Workflows/EditNode?id={node}"))).Body;
        var stage = await NodeAsync("Stage BL");

        // The default action made with the stage opens with its name and saves as drawn.
        var defaultAction = (await RowsAsync(browser, $"/WorkflowDiagram/AllConnections?workflowId={workflow}")).Single(c => c["From"]!.ToString() == stage)["To"]!.ToString();
        // The stage's default action reopens with "Default" as its first name entry.
        Assert.True(FormHolds(await ReopenAsync(defaultAction), "Name.Entries[0].Text", "Default"));
        // Saving it with no overrides reposts the rendered inputs and must succeed.
        Assert.Equal(true, (await SubmitAsync(browser, $"/Workflows/EditNode?id={defaultAction}", "/Workflows/EditNode", new()))["success"]?.Value<bool>());

        // A stage action under the stage with IssueAction 3, the issue's author, and a manager
        // taken by the job title "Head".
        var action = await SubmitAsync(browser, $"/Workflows/CreateNode?workflowId={workflow}&nodeType=StageAction&parentNodeId={stage}&x=200&y=10", "/Workflows/CreateNode", new()
        {
            ["Name.Entries[0].Text"] = "Act BL", ["Name.Entries[1].Text"] = "Act BL", ["IssueAction"] = "3",
            ["PersonParameters.IssueAuthor"] = "true", ["PersonParameters.ManagerParameter"] = "ManagerJobTitles", ["PersonParameters.ManagerJobTitles"] = "Head",
        });
        Assert.Equal(true, action["success"]?.Value<bool>());
        var actionNode = await NodeAsync("Act BL");
        var reopened = await ReopenAsync(actionNode);
        // All three values must come back on reopening.
        Assert.True(FormHolds(reopened, "IssueAction", "3") && FormHolds(reopened, "PersonParameters.IssueAuthor", "true") && FormHolds(reopened, "PersonParameters.ManagerJobTitles", "Head"));

        var formName = "Workflow form " + tag;
        // A form marked as a workflow form, then found in the workflow forms list.
        await SubmitAsync(browser, "/HelpdeskFormDefinitions/Create", "/HelpdeskFormDefinitions/Create", new() { ["FormDefinition.Name"] = formName, ["FormDefinition.IsWorkflowForm"] = "true" });
        var form = (await RowsAsync(browser, "/HelpdeskFormDefinitions/AllWorkflowForms")).Single(x => (string?)x["Name"] == formName)["Id"]!.ToString();
        // A form node under the stage action, tied to that form and to the issue's reporter.
        var formNode = await SubmitAsync(browser, $"/Workflows/CreateNode?workflowId={workflow}&nodeType=Form&parentNodeId={actionNode}&x=200&y=200", "/Workflows/CreateNode", new()
        {
            ["Name.Entries[0].Text"] = "Form BL", ["Name.Entries[1].Text"] = "Form BL", ["FormDefinitionId"] = form, ["PersonParameters.IssueReporter"] = "true",
        });
        Assert.Equal(true, formNode["success"]?.Value<bool>());
        var formNodeId = await NodeAsync("Form BL");
        reopened = await ReopenAsync(formNodeId);
        Assert.True(FormHolds(reopened, "FormDefinitionId", form) && FormHolds(reopened, "PersonParameters.IssueReporter", "true"));

        // A rule-action node runs one of the service desk's rule actions.
        var ruleAction = (await RowsAsync(browser, "/RuleActionDefinitions/All?module=HelpDesk")).First()["Id"]!.ToString();
        // A rule-action node under the form node, running the first service-desk rule action
        // listed.
        var ruleNode = await SubmitAsync(browser, $"/Workflows/CreateNode?workflowId={workflow}&nodeType=RuleAction&parentNodeId={formNodeId}&x=200&y=400", "/Workflows/CreateNode",
            new() { ["Name.Entries[0].Text"] = "Rule BL", ["Name.Entries[1].Text"] = "Rule BL", ["RuleActionId"] = ruleAction });
        Assert.Equal(true, ruleNode["success"]?.Value<bool>());
        // Reopened, the node shows that rule action.
        Assert.True(FormHolds(await ReopenAsync(await NodeAsync("Rule BL")), "RuleActionId", ruleAction));
    }

    [Fact]
    public async Task Workflow_WhoseFirstStageMovesAnIssueOnByItself_KeepsTheIssueAtTheNextStage_WithItsActions()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var tag = Guid.NewGuid().ToString("N")[..6];
        var name = "Workflow moving on " + tag;
        await SubmitAsync(browser, "/Workflows/Create", "/Workflows/Create", new() { ["Name"] = name, ["IsActive"] = "true" });
        var workflow = (await RowsAsync(browser, "/Workflows/All")).Single(x => (string?)x["Name"] == name)["Id"]!.ToString();
        // Two stages, the second well to the right.
        foreach (var (stageName, x) in new[] { ("First " + tag, 10), ("Next " + tag, 300) })
            await SubmitAsync(browser, $"/Workflows/CreateNode?workflowId={workflow}&nodeType=Stage&x={x}&y=10", "/Workflows/CreateNode",
                new() { ["Name.Entries[0].Text"] = stageName, ["Name.Entries[1].Text"] = stageName });
        var nodes = await RowsAsync(browser, $"/WorkflowDiagram/AllNodes?workflowId={workflow}");
        var first = nodes.Single(n => (string?)n["Name"] == "First " + tag)["Id"]!.ToString();
        var next = nodes.Single(n => (string?)n["Name"] == "Next " + tag)["Id"]!.ToString();

        // The first stage's automatic default action leads on to the next stage, where the author has an action to run.
        var firstDefault = (await RowsAsync(browser, $"/WorkflowDiagram/AllConnections?workflowId={workflow}")).Single(c => c["From"]!.ToString() == first)["To"]!.ToString();
        // The first stage's default action is joined to the next stage.
        Assert.Equal(true, (await SubmitAsync(browser, $"/Workflows/CreateConnection?fromId={firstDefault}&toId={next}", "/Workflows/CreateConnection", new()))["success"]?.Value<bool>());
        // The next stage gets an action for the issue's author.
        Assert.Equal(true, (await SubmitAsync(browser, $"/Workflows/CreateNode?workflowId={workflow}&nodeType=StageAction&parentNodeId={next}&x=300&y=200", "/Workflows/CreateNode",
            new() { ["Name.Entries[0].Text"] = "Handle " + tag, ["Name.Entries[1].Text"] = "Handle " + tag, ["PersonParameters.IssueAuthor"] = "true" }))["success"]?.Value<bool>());
        var phrase = "moves on " + tag;
        // The workflow's start condition: the subject contains the phrase.
        Assert.Equal(true, (await SubmitAsync(browser, $"/Workflows/CreateCondition?conditionTypeId=5&workflowId={workflow}", "/Workflows/CreateCondition",
            new() { ["Name"] = "Subject BL", ["Operator"] = "CONTAINS", ["SearchedPhrase"] = phrase }))["success"]?.Value<bool>());

        // The issue's subject carries the phrase, so it enters the workflow.
        var issue = await CreateIssueAsync(browser, await CreateIssueCategoryAsync(browser, "Workflow moving on"), "Please " + phrase);

        // Details, called directly, gives the issue's workflow and current stage.
        var details = await console.CallAsync<IssuesController, IActionResult>(c => c.Details(Guid.Parse(issue), null,
            c.HttpContext.RequestServices.GetRequiredService<Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<WebConsole::Pelbefen.Web.Console.Models.SharedResource>>()));
        var shown = Assert.IsType<IssueDetailsVM>(Assert.IsType<ViewResult>(details).Model).Issue;
        Assert.Equal(workflow, shown.WorkflowId.ToString());
        // The workflow's stages, read through the API client, name the current stage.
        var stages = await console.CallAsync<IssuesController, List<Pelbefen.Web.DTO.HelpDesk.Workflow.WorkflowStageDto>>(async c =>
            (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().WorkflowClient.AllStages(Guid.Parse(workflow))).Content);
        Assert.Equal("Next " + tag, stages.Single(x => x.Id == shown.WorkflowStageId).Name);
        // The stage's actions must include the author's action.
        var actions = await RowsAsync(browser, $"/Workflows/GetAllActionsForStage?workflowId={shown.WorkflowId}&stageId={shown.WorkflowStageId}");
        Assert.Contains(actions, x => (string?)x["Name"] == "Handle " + tag);
    }

    [Fact]
    public async Task IssueFormSubForm_OfAStageActionOfTheRequestersIssue_OpensThatIssue_AndIsRefusedForAnotherIssue()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var tag = Guid.NewGuid().ToString("N")[..6];
        var name = "Workflow sub form " + tag;
        await SubmitAsync(browser, "/Workflows/Create", "/Workflows/Create", new() { ["Name"] = name, ["IsActive"] = "true" });
        var workflow = (await RowsAsync(browser, "/Workflows/All")).Single(x => (string?)x["Name"] == name)["Id"]!.ToString();
        await SubmitAsync(browser, $"/Workflows/CreateNode?workflowId={workflow}&nodeType=Stage&x=10&y=10", "/Workflows/CreateNode",
            new() { ["Name.Entries[0].Text"] = "Stage " + tag, ["Name.Entries[1].Text"] = "Stage " + tag });
        var stage = (await RowsAsync(browser, $"/WorkflowDiagram/AllNodes?workflowId={workflow}")).Single(n => (string?)n["Name"] == "Stage " + tag)["Id"]!.ToString();
        // The id of the default issue form, scraped from the hidden FormId input of the plain
        // create form.
        var form = Regex.Match(await browser.GetStringAsync("/Issues/CreateForm"), "name=\"FormId\"[^>]*value=\"([^\"]+)\"").Groups[1].Value;
        // The stage action names the issue's author as its handler and opens that form.
        Assert.Equal(true, (await SubmitAsync(browser, $"/Workflows/CreateNode?workflowId={workflow}&nodeType=StageAction&parentNodeId={stage}&x=300&y=200", "/Workflows/CreateNode",
            new() { ["Name.Entries[0].Text"] = "Handle " + tag, ["Name.Entries[1].Text"] = "Handle " + tag, ["PersonParameters.IssueAuthor"] = "true", ["FormId"] = form }))["success"]?.Value<bool>());
        var phrase = "sub form " + tag;
        Assert.Equal(true, (await SubmitAsync(browser, $"/Workflows/CreateCondition?conditionTypeId=5&workflowId={workflow}", "/Workflows/CreateCondition",
            new() { ["Name"] = "Subject BL", ["Operator"] = "CONTAINS", ["SearchedPhrase"] = phrase }))["success"]?.Value<bool>());

        // The seeded "user" login, holding only the client role, is the author of one issue and handles its action; another issue is the admin's.
        using var requester = console.CreateBrowser();
        // A session for the seeded client login; SignInAsync posts from the login page's markup.
        var (_, login) = await WebConsoleTests.FollowAsync(requester, await requester.GetAsync("/Accounts/Login"));
        await WebConsoleTests.FollowAsync(requester, await WebConsoleTests.SignInAsync(requester, login, "user", "user"));
        var category = await CreateIssueCategoryAsync(browser, "Workflow sub form");
        // The requester files the issue that enters the workflow; the admin files one without the
        // phrase.
        var own = await CreateIssueAsync(requester, category, "Please " + phrase);
        var other = await CreateIssueAsync(browser, category, "Not for the requester " + tag);
        // The stage-action instance of the requester's issue, found by its action name in the
        // widget data; its Id addresses the sub-form.
        var action = await console.CallAsync<IssuesController, Guid>(async c => (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>()
            .WorkflowClient.AllActionsWidgetData(Guid.Parse(own), null)).Content!.Single(x => x.WorkflowStageActionName == "Handle " + tag).Id);

        // The requester's own issue opens with its subject shown.
        var opened = await requester.GetAsync($"/Issues/IssueFormSubForm?id={own}&issueWorkflowStageActionId={action}");
        Assert.Equal(HttpStatusCode.OK, opened.StatusCode);
        Assert.Contains("Please " + phrase, await opened.Content.ReadAsStringAsync());
        // The same action id against the other issue is redirected to the access-denied page; with
        // no Location header, the ?. read gives null and Contains fails.
        var refused = await requester.GetAsync($"/Issues/IssueFormSubForm?id={other}&issueWorkflowStageActionId={action}");
        Assert.Contains("/Accounts/AccessDenied", refused.Headers.Location?.OriginalString);
    }

    [Fact]
    public async Task Workflow_WhoseDefaultActionLeadsThroughARuleActionNode_RunsTheActionAndTakesTheIssueToTheNextStage()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var tag = Guid.NewGuid().ToString("N")[..6];
        var name = "Workflow rule action " + tag;
        await SubmitAsync(browser, "/Workflows/Create", "/Workflows/Create", new() { ["Name"] = name, ["IsActive"] = "true" });
        var workflow = (await RowsAsync(browser, "/Workflows/All")).Single(x => (string?)x["Name"] == name)["Id"]!.ToString();
        foreach (var (stageName, x) in new[] { ("First " + tag, 10), ("Next " + tag, 600) })
            await SubmitAsync(browser, $"/Workflows/CreateNode?workflowId={workflow}&nodeType=Stage&x={x}&y=10", "/Workflows/CreateNode",
                new() { ["Name.Entries[0].Text"] = stageName, ["Name.Entries[1].Text"] = stageName });
        var nodes = await RowsAsync(browser, $"/WorkflowDiagram/AllNodes?workflowId={workflow}");
        var first = nodes.Single(n => (string?)n["Name"] == "First " + tag)["Id"]!.ToString();
        var next = nodes.Single(n => (string?)n["Name"] == "Next " + tag)["Id"]!.ToString();

        // First stage -> its automatic default action -> "set priority" rule-action node -> next stage.
        var priority = (await RowsAsync(browser, "/IssuePriorities/All")).Last()["Id"]!.ToString();
        // The tag makes the action's name unique.
        var actionName = "Set priority " + tag;
        // A standalone set-priority action in the service desk, with no ruleId, for the node to
        // run; its target is the last priority listed.
        await SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId={(int)Pelbefen.Shared.RuleActionTypeEnum.SetTicketPriority}&module=HelpDesk&runOnTrue=true",
            "/RuleActionDefinitions/Create", new() { ["Name"] = actionName, ["IssuePriorityId"] = priority });
        // Its id, found by name among the service desk's actions.
        var ruleAction = (await RowsAsync(browser, "/RuleActionDefinitions/All?module=HelpDesk")).Single(x => (string?)x["Name"] == actionName)["Id"]!.ToString();
        var firstDefault = (await RowsAsync(browser, $"/WorkflowDiagram/AllConnections?workflowId={workflow}")).Single(c => c["From"]!.ToString() == first)["To"]!.ToString();
        // The rule-action node hangs under the first stage's default action.
        Assert.Equal(true, (await SubmitAsync(browser, $"/Workflows/CreateNode?workflowId={workflow}&nodeType=RuleAction&parentNodeId={firstDefault}&x=300&y=10", "/Workflows/CreateNode",
            new() { ["Name.Entries[0].Text"] = "Rule " + tag, ["Name.Entries[1].Text"] = "Rule " + tag, ["RuleActionId"] = ruleAction }))["success"]?.Value<bool>());
        var ruleNode = (await RowsAsync(browser, $"/WorkflowDiagram/AllNodes?workflowId={workflow}")).Single(n => (string?)n["Name"] == "Rule " + tag)["Id"]!.ToString();
        // The node leads on to the next stage.
        Assert.Equal(true, (await SubmitAsync(browser, $"/Workflows/CreateConnection?fromId={ruleNode}&toId={next}", "/Workflows/CreateConnection", new()))["success"]?.Value<bool>());
        var phrase = "through the rule " + tag;
        Assert.Equal(true, (await SubmitAsync(browser, $"/Workflows/CreateCondition?conditionTypeId=5&workflowId={workflow}", "/Workflows/CreateCondition",
            new() { ["Name"] = "Subject BL", ["Operator"] = "CONTAINS", ["SearchedPhrase"] = phrase }))["success"]?.Value<bool>());

        // The issue's subject carries the phrase, which starts the workflow.
        var issue = await CreateIssueAsync(browser, await CreateIssueCategoryAsync(browser, "Workflow rule action"), "Please " + phrase);

        var details = await console.CallAsync<IssuesController, IActionResult>(c => c.Details(Guid.Parse(issue), null,
            c.HttpContext.RequestServices.GetRequiredService<Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<WebConsole::Pelbefen.Web.Console.Models.SharedResource>>()));
        var shown = Assert.IsType<IssueDetailsVM>(Assert.IsType<ViewResult>(details).Model).Issue;
        // The node's action has set the priority.
        Assert.Equal(priority, shown.IssuePriorityId.ToString());
        var stages = await console.CallAsync<IssuesController, List<Pelbefen.Web.DTO.HelpDesk.Workflow.WorkflowStageDto>>(async c =>
            (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>().WorkflowClient.AllStages(Guid.Parse(workflow))).Content);
        // The issue stands on the next stage.
        Assert.Equal("Next " + tag, stages.Single(x => x.Id == shown.WorkflowStageId).Name);
    }

    /// <summary>
    /// Reads the id of the system created-date attribute through the API client and returns it as a
    /// string.
    /// </summary>
    private Task<string> CreatedDateAttributeAsync() => console.CallAsync<IssuesController, string>(async c => (await c.HttpContext.RequestServices.GetRequiredService<Pelbefen.Web.ApiClient.ApiContext>()
        .IssueAttributeClient.GetAttributeBySystemCode(Pelbefen.Shared.SystemAttributeCode.IssueCreatedDate)).Content.Id.ToString());

    /// <summary>Posts a condition dialog with the given fields, each of which its rendered form must hold.</summary>
    private static async Task<JObject> SubmitConditionAsync(HttpClient browser, string formUrl, string postUrl, string name, Dictionary<string, string> fields)
    {
        var (_, form) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(formUrl));
        // A plain Contains on the page text, so an input, select or textarea with that name all
        // count.
        foreach (var field in fields.Keys)
            Assert.True(form.Contains($"name=\"{field}\""), $"{formUrl} holds no {field}");
        // The fields are copied and Name is set on the copy, so the caller's dictionary stays
        // unchanged and any Name it held is overridden.
        return await SubmitAsync(browser, formUrl, postUrl, new(fields) { ["Name"] = name });
    }

    /// <summary>Whether a rendered form holds the field with the value (an input, a ticked box or a selected option).</summary>
    private static bool FormHolds(string html, string name, string value)
    {
        // The value is compared HTML-encoded, as the page renders it: "<=" is matched as "&lt;=".
        var encoded = System.Text.Encodings.Web.HtmlEncoder.Default.Encode(value);
        // An input counts when it has both the name and the encoded value and, if a checkbox, is
        // checked; a select counts only when its first option, right after the opening tag, has
        // the value and is selected.
        return Regex.Matches(html, "<input[^>]*>").Any(x => x.Value.Contains($"name=\"{name}\"") && x.Value.Contains($"value=\"{encoded}\"") && (!x.Value.Contains("type=\"checkbox\"") || x.Value.Contains("checked")))
            || Regex.IsMatch(html, $"<select[^>]*name=\"{Regex.Escape(name)}\"[^>]*>\\s*<option value=\"{Regex.Escape(encoded)}\" selected");
    }

    internal static async Task<string> CreateIssueCategoryAsync(HttpClient browser, string name)
    {
        // The suffix keeps each call's category name unique.
        name += " " + Guid.NewGuid().ToString("N")[..6];
        // The issue type whose SystemTypeCode, parsed as a Guid, is Incident; Single requires
        // exactly one.
        var incident = (await RowsAsync(browser, "/IssueTypes/All")).Single(x => Guid.Parse(x["SystemTypeCode"]!.ToString()) == Pelbefen.Shared.IssueTypeCode.Incident)["Id"]!.ToString();
        // Both name entries and the issue type are the only overrides.
        await SubmitAsync(browser, "/IssueCategories/Create", "/IssueCategories/Create", new()
        {
            ["IssueCategory.Name.Entries[0].Text"] = name, ["IssueCategory.Name.Entries[1].Text"] = name, ["IssueCategory.IssueTypeId"] = incident,
        });
        // The new category's id, found by its unique name.
        return (await RowsAsync(browser, "/IssueCategories/All")).Single(x => (string?)x["NameTranslated"] == name)["Id"]!.ToString();
    }

    /// <summary>Creates an issue of the category through the issue form, as the category's "new issue" link opens it.</summary>
    internal static async Task<string> CreateIssueAsync(HttpClient browser, string category, string subject, string query = "")
    {
        // query is appended to both the GET and the form address, so extra parameters such as data
        // reach the form.
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/Issues/CreateForm?issueCategoryId={category}{query}"));
        // The subject field's index comes from the label reading Topic; without such a label the
        // group is empty, and the field posted becomes "Attributes[].StringValue".
        var topic = Regex.Match(page, "<label for=\"Attributes_(\\d+)__value\"[^>]*>Topic").Groups[1].Value;
        var created = await SubmitAsync(browser, $"/Issues/CreateForm?issueCategoryId={category}{query}", "/Issues/Create",
            new() { [$"Attributes[{topic}].StringValue"] = subject });
        // The issue reply uses lower-case "success" and "id".
        Assert.Equal(true, created["success"]?.Value<bool>());
        return created["id"]!.ToString();
    }

    private static async Task<JToken> CreatePostAsync(HttpClient browser, string kb, string category, string status, string title)
    {
        // The category travels both in the query and as a field; title, summary and body fill both
        // translation entries.
        await SubmitAsync(browser, $"/KnowledgeBasePosts/Create?knowledgeBaseId={kb}&knowledgeBaseCategoryId={category}", "/KnowledgeBasePosts/Create", new()
        {
            ["KnowledgeBaseCategoryId"] = category, ["StatusId"] = status,
            ["Title.Entries[0].Text"] = title, ["Title.Entries[1].Text"] = title,
            ["Summary.Entries[0].Text"] = "Summary", ["Summary.Entries[1].Text"] = "Summary",
            ["Body.Entries[0].Text"] = "Steps", ["Body.Entries[1].Text"] = "Steps",
        });
        // The post is found by exact title among the base's rows; two posts with one title in a
        // base make Single throw.
        return (await RowsAsync(browser, $"/KnowledgeBasePosts/All?knowledgeBaseId={kb}")).Single(x => (string?)x["Title"] == title);
    }

    /// <summary>The first seeded dictionary that holds values: its id and the id of its first value.</summary>
    private static async Task<(string Dictionary, string Value)> FirstDictionaryValueAsync(HttpClient browser)
    {
        // Dictionaries are tried in grid order; the first with any values wins.
        foreach (var dictionary in await RowsAsync(browser, "/DictionaryDefinitions/All"))
        {
            var values = JArray.Parse(await browser.GetStringAsync($"/DictionaryDefinitions/Values?dictionaryDefinitionId={dictionary["Id"]}"));
            if (values.Count > 0)
                return (dictionary["Id"]!.ToString(), values[0]["Id"]!.ToString());
        }
        // Reached only when no listed dictionary has values.
        throw new InvalidOperationException("No seeded dictionary holds values.");
    }

    /// <summary>
    /// SystemStatusCode is read as a nullable int, so rows without one never match; Single throws
    /// unless exactly one row carries the code.
    /// </summary>
    private static async Task<string> StatusIdAsync(HttpClient browser, int systemCode) =>
        (await RowsAsync(browser, "/KnowledgeBasePostStatuses/All")).Single(x => x["SystemStatusCode"]?.Value<int?>() == systemCode)["Id"]!.ToString();

    /// <summary>
    /// Reads the article object's PostStatus.SystemStatusCode.
    /// </summary>
    private static async Task<int> PostStatusAsync(HttpClient browser, string post) =>
        JObject.Parse(await browser.GetStringAsync($"/KnowledgeBasePosts/GetArticleObject?id={post}"))["PostStatus"]!["SystemStatusCode"]!.Value<int>();

    /// <summary>A background service's host that hands out one pass of work, then stops the service.</summary>
    private sealed class OnePassHost : Pelbefen.Shared.IHorizonHostedService
    {
        /// <summary>
        /// Counts WaitForWork calls.
        /// </summary>
        private int passes;
        public string LastError { get; set; } = "";
        /// <summary>
        /// The reported info is kept as LastError, or empty when null.
        /// </summary>
        public void SetState(Pelbefen.Shared.HostedServiceState state, string? info = null) => LastError = info ?? "";
        /// <summary>
        /// The first call returns a completed task; every later call throws
        /// OperationCanceledException directly to the caller instead of returning a faulted task.
        /// </summary>
        public Task WaitForWork() => passes++ == 0 ? Task.CompletedTask : throw new OperationCanceledException();
        /// <summary>
        /// Status reports are accepted and dropped.
        /// </summary>
        public Task TryReportWorkStatus(Pelbefen.Shared.WorkSchedules.WorkScheduleStatus status, string info = null!) => Task.CompletedTask;
        public Task ReportWorkStatus(Pelbefen.Shared.WorkSchedules.WorkScheduleStatus status, string info = null!) => Task.CompletedTask;
    }

    /// <summary>
    /// An empty form body for POSTs that take no fields.
    /// </summary>
    private static FormUrlEncodedContent Empty() => new(new Dictionary<string, string>());

    /// <summary>The rows a grid's data action answers (a page of them, or the whole list where the action answers one).</summary>
    internal static async Task<List<JToken>> RowsAsync(HttpClient browser, string dataAction)
    {
        // Always page 1 with a page size of 500, so where the action pages, lookups made through
        // these rows see at most the first 500.
        var response = await browser.PostAsync(dataAction, new FormUrlEncodedContent(new Dictionary<string, string> { ["page"] = "1", ["pageSize"] = "500" }));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var reply = JToken.Parse(await response.Content.ReadAsStringAsync());
        // A bare array is taken as it is; otherwise the Data property must be an array, or the
        // cast throws.
        return (reply is JArray list ? list : (JArray)reply["Data"]!).ToList();
    }

    /// <summary>Opens a dialog's form, fills the given fields over those it holds and posts it; answers the JSON reply.</summary>
    internal static async Task<JObject> SubmitAsync(HttpClient browser, string formUrl, string postUrl, Dictionary<string, string> values)
    {
        // The dialog must render with status 200.
        var (status, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(formUrl));
        Assert.Equal(HttpStatusCode.OK, status);
        var fields = new List<KeyValuePair<string, string>>();
        // Only input elements are replayed; selects and textareas contribute nothing unless their
        // names are given in values.
        foreach (Match input in Regex.Matches(page, "<input[^>]*>"))
        {
            var name = Regex.Match(input.Value, "name=\"([^\"]*)\"");
            // Inputs without a name, those whose name values overrides, and unchecked checkboxes
            // are left out; inputs of other types are posted whatever their state.
            if (!name.Success || values.ContainsKey(name.Groups[1].Value) || (input.Value.Contains("type=\"checkbox\"") && !input.Value.Contains("checked")))
                continue;
            // The value is HTML-decoded, so "&amp;" becomes "&"; an input without a value is
            // posted empty.
            var value = Regex.Match(input.Value, "value=\"([^\"]*)\"");
            fields.Add(new(name.Groups[1].Value, WebUtility.HtmlDecode(value.Success ? value.Groups[1].Value : "")));
        }
        // Overrides go last; since their names were skipped above, each given name is posted once
        // with the given value.
        fields.AddRange(values);
        var (_, reply) = await WebConsoleTests.FollowAsync(browser, await browser.PostAsync(postUrl, new FormUrlEncodedContent(fields)));
        // A reply that does not start with "{" after leading white space is wrapped as {"Html":
        // body}, so callers can read Html and their flag lookups yield null.
        return reply.TrimStart().StartsWith('{') ? JObject.Parse(reply) : new JObject { ["Html"] = reply };
    }
}
