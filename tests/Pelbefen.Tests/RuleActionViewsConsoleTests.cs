using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>
/// Rule action definitions: each action type's own parameter form, opened and saved through the console as a signed-in admin.
/// </summary>
[Collection("Web programs")]
public class RuleActionViewsConsoleTests
{
    private readonly WebConsoleFixture console;

    public RuleActionViewsConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task CreateDialog_RendersTheOwnParameterForm_OfEveryActionTypeTheEditorHandles()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(System.IO.Path.Combine(root.FullName, "019_PelbefenWebConsole")))
            root = root.Parent!;
        var editor = File.ReadAllText(System.IO.Path.Combine(root.FullName, "019_PelbefenWebConsole/Views/Partial/RuleActionDefinitions/EditableRuleActionDefinition.cshtml"));
        var handled = Regex.Matches(Regex.Replace(editor, @"@\*.*?\*@", "", RegexOptions.Singleline), @"case RuleActionTypeEnum\.(\w+):")
            .Select(m => Enum.Parse<RuleActionTypeEnum>(m.Groups[1].Value))
            // Its dialog reads the Redmine custom fields, which need a Redmine configuration.
            .Where(x => x != RuleActionTypeEnum.AddRedmineTimeEntry).ToList();
        Assert.True(handled.Count > 140);

        var failed = new List<string>();
        foreach (var type in handled)
        {
            var response = await browser.GetAsync($"/RuleActionDefinitions/Create?actionTypeId={(int)type}&module=0&businessObject=7&runOnTrue=true");
            var page = await response.Content.ReadAsStringAsync();
            if (response.StatusCode != HttpStatusCode.OK || !page.Contains($"rule_action_parameter_{type}_") || !page.Contains("name=\"Name\""))
                failed.Add($"{type}: {(int)response.StatusCode}");
        }
        Assert.Empty(failed);
    }

    [Fact]
    public async Task SendEmailAction_SavedOnARule_ReadsBackWithItsRecipientSubjectAndBody()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        var events = JArray.Parse(await (await browser.PostAsync("/EventDefinitions/GetAll?module=0&businessObject=7", new FormUrlEncodedContent([]))).Content.ReadAsStringAsync());
        var rule = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, "/RuleDefinitions/Create?module=0&businessObject=7", "/RuleDefinitions/Create", new()
        {
            ["Name"] = "Mail rule RA", ["TriggeringEventId"] = events.First()["Id"]!.ToString(), ["IsActive"] = "true",
        });

        var action = await RulesKnowledgeBaseConsoleTests.SubmitAsync(browser, $"/RuleActionDefinitions/Create?actionTypeId={(int)RuleActionTypeEnum.SendEmail}&module=0&businessObject=7&runOnTrue=true&ruleId={rule["Id"]}",
            "/RuleActionDefinitions/Create", new()
            {
                ["Name"] = "Mail RA", ["To"] = "desk@example.test",
                ["SubjectTranslations.Entries[0].Text"] = "Subject RA", ["SubjectTranslations.Entries[1].Text"] = "Subject RA",
                ["ContentsTranslations.Entries[0].Text"] = "Body RA", ["ContentsTranslations.Entries[1].Text"] = "Body RA",
            });
        Assert.Equal(true, action["Succeed"]?.Value<bool>());
        var saved = Assert.Single(await RulesKnowledgeBaseConsoleTests.RowsAsync(browser, $"/RuleDefinitions/AllRelatedActions?ruleId={rule["Id"]}"));
        Assert.Equal((int)RuleActionTypeEnum.SendEmail, saved["ActionCode"]!.Value<int>());

        var (status, form) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync($"/RuleActionDefinitions/Edit?id={saved["Id"]}&module=0&businessObject=7"));
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Matches("name=\"To\" value=\"desk@example.test\"", form);
        Assert.Matches(@"name=""SubjectTranslations\.Entries\[0\]\.Text"" value=""Subject RA""", form);
        Assert.Matches(@"name=""ContentsTranslations\.Entries\[0\]\.Text"" value=""Body RA""", form);
    }
}
