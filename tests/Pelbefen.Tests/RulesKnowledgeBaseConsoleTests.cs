using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>
/// SLA definitions and conditions, rules and their actions, workflows and the knowledge base,
/// done through the console's screens as a signed-in admin and read back from the grids' data actions.
/// </summary>
[Collection("Web programs")]
public class RulesKnowledgeBaseConsoleTests
{
    private readonly WebConsoleFixture console;

    public RulesKnowledgeBaseConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task SlaDefinition_WithAStartCondition_IsListed_AndItsConditionStaysAStartConditionWhenEdited()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var schedule = (await RowsAsync(browser, "/ScheduleDefinitions/All")).First()["Id"]!.ToString();

        var created = await SubmitAsync(browser, "/SLADefinitions/Create", "/SLADefinitions/Create", new()
        {
            ["Name.Entries[0].Text"] = "SLA BL", ["Name.Entries[1].Text"] = "SLA BL",
            ["DurationHours"] = "4", ["ScheduleDefinitionId"] = schedule, ["SLAAction"] = "Resolution", ["IsActive"] = "true",
        });
        Assert.Equal(true, created["success"]?.Value<bool>());
        var sla = (await RowsAsync(browser, "/SLADefinitions/All")).Single(x => (string?)x["NameTranslated"] == "SLA BL");
        Assert.Equal(4 * 3600, sla["DurationInSeconds"]!.Value<int>());
        var id = sla["Id"]!.ToString();

        var (status, _) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/SLADefinitions/Details?id={id}"));
        Assert.Equal(HttpStatusCode.OK, status);

        var status0 = (await RowsAsync(browser, "/IssueStatuses/All")).First()["Id"]!.ToString();
        await SubmitAsync(browser, $"/SLAConditions/Create?actionTypeId=0&conditionTypeId=1&slaDefinitionId={id}", "/SLAConditions/Create", new()
        {
            ["Name"] = "Starts", ["Operator"] = "IN", ["IssueStatusIds"] = status0,
        });
        var starts = await RowsAsync(browser, $"/SLAConditions/All?slaDefinitionId={id}&actionType=Start");
        var condition = Assert.Single(starts)["Id"]!.ToString();

        // The edit form carries the condition's action type (start), not its condition type (issue status = 1, pause).
        await SubmitAsync(browser, $"/SLAConditions/Edit?id={condition}", "/SLAConditions/Edit", new() { ["Name"] = "Starts again", ["IssueStatusIds"] = status0 });
        Assert.Equal("Starts again", Assert.Single(await RowsAsync(browser, $"/SLAConditions/All?slaDefinitionId={id}&actionType=Start"))["Name"]!.ToString());
        Assert.Empty(await RowsAsync(browser, $"/SLAConditions/All?slaDefinitionId={id}&actionType=Pause"));
    }

    [Fact]
    public async Task KnowledgeBase_Category_AndPost_AreCreated_AndTheArticleReadsBack()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (kb, category) = await CreateBaseAndCategoryAsync(browser, "KB BL");
        var draft = await StatusIdAsync(browser, 0);

        var post = await CreatePostAsync(browser, kb, category, draft, "How to restart");

        Assert.Equal("How to restart", post["Title"]!.ToString());
        var (status, article) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/KnowledgeBasePosts/Article?id={post["Id"]}"));
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains("How to restart", article);

        var found = await RowsAsync(browser, $"/KnowledgeBasePosts/All?knowledgeBaseId={kb}&searchText=restart");
        Assert.Contains(found, x => x["Id"]!.ToString() == post["Id"]!.ToString());
    }

    [Fact]
    public async Task KnowledgeBaseRule_OnARating_SetsTheRatedPostsStatus()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var (kb, category) = await CreateBaseAndCategoryAsync(browser, "KB rules BL");
        var approved = await StatusIdAsync(browser, 2);

        // The rule is defined on the knowledge base rules screen: the post-rating event, then its action.
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0&businessObject=7", Empty())).Content.ReadAsStringAsync());
        var rating = events.Single(x => x["Code"]!.Value<int>() == 83)["Id"]!.ToString();
        var rule = await SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=7", "/RuleDefinitions/Create", new()
        {
            ["Name"] = "Approve rated posts BL", ["TriggeringEventId"] = rating, ["IsActive"] = "true",
        });
        var action = await SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId=226&module=0&businessObject=7&runOnTrue=true&ruleId={rule["Id"]}",
            "/RuleActionDefinitions/Create", new() { ["Name"] = "Approve BL", ["StatusId"] = approved });
        Assert.Equal(true, action["Succeed"]?.Value<bool>());
        Assert.Contains(await RowsAsync(browser, $"/RuleDefinitions/AllRelatedActions?ruleId={rule["Id"]}"), x => x["Id"]!.ToString() == action["AddedActionId"]!.ToString());

        var post = (await CreatePostAsync(browser, kb, category, await StatusIdAsync(browser, 0), "Rated article"))["Id"]!.ToString();
        Assert.Equal(0, await PostStatusAsync(browser, post));

        var rated = await browser.PostAsync($"/KnowledgeBasePosts/Rate?id={post}&value=5", Empty());
        Assert.Equal(HttpStatusCode.OK, rated.StatusCode);
        Assert.Equal(2, await PostStatusAsync(browser, post));
    }

    [Fact]
    public async Task Workflow_WithTwoStages_RefusesAStageToStageConnection()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        await SubmitAsync(browser, "/Workflows/Create", "/Workflows/Create", new() { ["Name"] = "Workflow BL", ["IsActive"] = "true" });
        var workflow = (await RowsAsync(browser, "/Workflows/All")).Single(x => (string?)x["Name"] == "Workflow BL")["Id"]!.ToString();

        foreach (var (name, x) in new[] { ("First BL", 10), ("Second BL", 200) })
        {
            var node = await SubmitAsync(browser, $"/Workflows/CreateNode?workflowId={workflow}&nodeType=Stage&x={x}&y=10", "/Workflows/CreateNode",
                new() { ["Name.Entries[0].Text"] = name, ["Name.Entries[1].Text"] = name });
            Assert.Equal(true, node["success"]?.Value<bool>());
        }
        var stages = (await RowsAsync(browser, $"/WorkflowDiagram/AllNodes?workflowId={workflow}")).Where(n => n["Stage"]?.Type == JTokenType.Object).ToList();
        Assert.Equal(2, stages.Count);

        var connection = await SubmitAsync(browser, $"/Workflows/CreateConnection?fromId={stages[0]["Id"]}&toId={stages[1]["Id"]}", "/Workflows/CreateConnection", new());
        Assert.Equal(false, connection["Succeed"]?.Value<bool>());
        Assert.Contains("Stage can only be connected to stage action", connection["Html"]!.ToString());
    }

    private static async Task<(string Kb, string Category)> CreateBaseAndCategoryAsync(HttpClient browser, string name)
    {
        await SubmitAsync(browser, "/KnowledgeBases/Create", "/KnowledgeBases/Create", new() { ["Name.Entries[0].Text"] = name, ["Name.Entries[1].Text"] = name });
        var kb = (await RowsAsync(browser, "/KnowledgeBases/All")).Single(x => (string?)x["NameTranslated"] == name)["Id"]!.ToString();
        await SubmitAsync(browser, $"/KnowledgeBaseCategories/Create?knowledgeBaseId={kb}", "/KnowledgeBaseCategories/Create",
            new() { ["Name.Entries[0].Text"] = name + " category", ["Name.Entries[1].Text"] = name + " category" });
        var categories = JArray.Parse(await (await browser.GetAsync($"/KnowledgeBaseCategories/GetWritableForPost?baseId={kb}")).Content.ReadAsStringAsync());
        return (kb, Assert.Single(categories)["id"]!.ToString());
    }

    private static async Task<JToken> CreatePostAsync(HttpClient browser, string kb, string category, string status, string title)
    {
        await SubmitAsync(browser, $"/KnowledgeBasePosts/Create?knowledgeBaseId={kb}&knowledgeBaseCategoryId={category}", "/KnowledgeBasePosts/Create", new()
        {
            ["KnowledgeBaseCategoryId"] = category, ["StatusId"] = status,
            ["Title.Entries[0].Text"] = title, ["Title.Entries[1].Text"] = title,
            ["Summary.Entries[0].Text"] = "Summary", ["Summary.Entries[1].Text"] = "Summary",
            ["Body.Entries[0].Text"] = "Steps", ["Body.Entries[1].Text"] = "Steps",
        });
        return (await RowsAsync(browser, $"/KnowledgeBasePosts/All?knowledgeBaseId={kb}")).Single(x => (string?)x["Title"] == title);
    }

    private static async Task<string> StatusIdAsync(HttpClient browser, int systemCode) =>
        (await RowsAsync(browser, "/KnowledgeBasePostStatuses/All")).Single(x => x["SystemStatusCode"]?.Value<int?>() == systemCode)["Id"]!.ToString();

    private static async Task<int> PostStatusAsync(HttpClient browser, string post) =>
        JObject.Parse(await browser.GetStringAsync($"/KnowledgeBasePosts/GetArticleObject?id={post}"))["PostStatus"]!["SystemStatusCode"]!.Value<int>();

    private static FormUrlEncodedContent Empty() => new(new Dictionary<string, string>());

    /// <summary>The rows a grid's data action answers (a page of them, or the whole list where the action answers one).</summary>
    internal static async Task<List<JToken>> RowsAsync(HttpClient browser, string dataAction)
    {
        var response = await browser.PostAsync(dataAction, new FormUrlEncodedContent(new Dictionary<string, string> { ["page"] = "1", ["pageSize"] = "500" }));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var reply = JToken.Parse(await response.Content.ReadAsStringAsync());
        return (reply is JArray list ? list : (JArray)reply["Data"]!).ToList();
    }

    /// <summary>Opens a dialog's form, fills the given fields over those it holds and posts it; answers the JSON reply.</summary>
    internal static async Task<JObject> SubmitAsync(HttpClient browser, string formUrl, string postUrl, Dictionary<string, string> values)
    {
        var (status, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync(formUrl));
        Assert.Equal(HttpStatusCode.OK, status);
        var fields = new List<KeyValuePair<string, string>>();
        foreach (Match input in Regex.Matches(page, "<input[^>]*>"))
        {
            var name = Regex.Match(input.Value, "name=\"([^\"]*)\"");
            if (!name.Success || values.ContainsKey(name.Groups[1].Value) || (input.Value.Contains("type=\"checkbox\"") && !input.Value.Contains("checked")))
                continue;
            var value = Regex.Match(input.Value, "value=\"([^\"]*)\"");
            fields.Add(new(name.Groups[1].Value, WebUtility.HtmlDecode(value.Success ? value.Groups[1].Value : "")));
        }
        fields.AddRange(values);
        var (_, reply) = await WebConsoleTests.FollowAsync(browser, await browser.PostAsync(postUrl, new FormUrlEncodedContent(fields)));
        return reply.TrimStart().StartsWith('{') ? JObject.Parse(reply) : new JObject { ["Html"] = reply };
    }
}
