/*
 * Signs in to the console as admin, creates a knowledge base through its create form and looks its
 * id up by name in the list route. It then resubmits the edit form with a new name and checks both
 * the edit reply and the name the list shows afterwards.
 */
using Newtonsoft.Json.Linq;
using Xunit;
using static Pelbefen.Tests.RulesKnowledgeBaseConsoleTests;

namespace Pelbefen.Tests;

/// <summary>
/// Data-access levels asked by the console's screens, tried as the signed-in admin, whose
/// data-access groups grant Write.
/// </summary>
[Collection("Web programs")]
public class AccessLevelsConsoleTests
{
    private readonly WebConsoleFixture console;

    public AccessLevelsConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    [Fact]
    public async Task KnowledgeBase_EditedThroughTheConsole_IsStored()
    {
        using var browser = await console.CreateSignedInBrowserAsync();
        // The random suffix makes the name unique, so the Single lookups below match only the row
        // this test created.
        var name = "KB AL " + Guid.NewGuid().ToString("N")[..6];
        await SubmitAsync(browser, "/KnowledgeBases/Create", "/KnowledgeBases/Create", new() { ["Name.Entries[0].Text"] = name, ["Name.Entries[1].Text"] = name });
        var kb = (await RowsAsync(browser, "/KnowledgeBases/All")).Single(x => (string?)x["NameTranslated"] == name)["Id"]!.ToString();

        var edited = await SubmitAsync(browser, $"/KnowledgeBases/Edit?id={kb}", "/KnowledgeBases/Edit",
            new() { ["Name.Entries[0].Text"] = name + " edited", ["Name.Entries[1].Text"] = name + " edited" });

        Assert.Equal(true, edited["Succeed"]?.Value<bool>());
        Assert.Equal(name + " edited", (string?)(await RowsAsync(browser, "/KnowledgeBases/All")).Single(x => (string?)x["Id"] == kb)["NameTranslated"]);
    }
}
