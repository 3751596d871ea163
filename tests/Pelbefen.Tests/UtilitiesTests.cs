/*
 * Checks two utilities against hand-made inputs. KendoFilterFactory turns a grid's filter JSON
 * into Kendo filter descriptors, and the tests judge those descriptors by which Row objects
 * survive Kendo's in-memory ToDataSourceResult. The last test checks HtmlSanitizer's mail
 * cleaning.
 */
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Pelbefen.Utilities.Kendos;
using Pelbefen.Utilities.Others;
using Xunit;

namespace Pelbefen.Tests;

public class UtilitiesTests
{
    /// <summary>
    /// Row carries only the fields the filter JSON refers to. It has no Ids property, so the
    /// id-list descriptor is inspected on its own and then dropped before filtering.
    /// </summary>
    private class Row
    {
        public string Name { get; set; }
        public int Age { get; set; }
        public DateTime Date { get; set; }
    }

    [Fact]
    public void KendoFilterFactory_ReadsPolishLogicAndIdLists_AndTheFilterSelectsRows()
    {
        const string json = """
            {"logic":"i","filters":[
              {"field":"Name","operator":"contains","value":"an"},
              {"field":"Age","operator":"gte","value":30},
              {"field":"Ids","operator":"eq","value":[{"Id":3},{"Id":5}]}]}
            """;

        // The whole JSON must come back as exactly one composite descriptor. Its three children
        // keep the order of the JSON array, which the index 2 below relies on.
        var root = Assert.IsType<CompositeFilterDescriptor>(Assert.Single(new KendoFilterFactory(null).Build(json)));

        // The group's logic is given as "i", and the test expects it to be read as And.
        Assert.Equal(FilterCompositionLogicalOperator.And, root.LogicalOperator);
        var ids = Assert.IsType<FilterDescriptor>(root.FilterDescriptors[2]);
        // The list of objects with Id 3 and Id 5 is expected to collapse into the text "3,5".
        Assert.Equal("3,5", ids.Value);

        // The first row passes both remaining filters, but only because "contains" ignores letter
        // case: its name holds "An", not "an". It is also 31, so it meets the age filter. The
        // second row matches the name but is 25, and the third matches neither.
        root.FilterDescriptors.RemoveAt(2);
        var rows = new List<Row> { new() { Name = "Anna", Age = 31 }, new() { Name = "Jan", Age = 25 }, new() { Name = "Ewa", Age = 40 } };
        var result = rows.ToDataSourceResult(new DataSourceRequest { Filters = new List<IFilterDescriptor> { root } });

        Assert.Equal(1, result.Total);
        Assert.Equal("Anna", Assert.Single(result.Data.Cast<Row>()).Name);
    }

    [Fact]
    public void KendoFilterFactory_TodayKeyword_SelectsTheRowsOfTheWholeDay()
    {
        const string json = """{"logic":"and","filters":[{"field":"Date","operator":"today","value":""}]}""";
        // One row is a minute after today's midnight and the other a minute before it. The today
        // operator must keep only the first, so it covers the day from midnight on rather than one
        // instant.
        var rows = new List<Row> { new() { Name = "early", Date = DateTime.Today.AddMinutes(1) }, new() { Name = "yesterday", Date = DateTime.Today.AddMinutes(-1) } };

        var result = rows.ToDataSourceResult(new DataSourceRequest { Filters = new KendoFilterFactory(null).Build(json) });

        Assert.Equal("early", Assert.Single(result.Data.Cast<Row>()).Name);
    }

    [Fact]
    public void KendoFilterFactory_IdListInANestedGroup_BecomesACommaListAndSelectsTheRow()
    {
        // A list of plain numbers inside an inner or-group is converted as well. Here [31] becomes
        // a value the eq filter matches, so only the 31-year-old row is kept.
        const string json = """{"logic":"and","filters":[{"logic":"or","filters":[{"field":"Age","operator":"eq","value":[31]}]}]}""";
        var rows = new List<Row> { new() { Name = "Anna", Age = 31 }, new() { Name = "Jan", Age = 25 } };

        var result = rows.ToDataSourceResult(new DataSourceRequest { Filters = new KendoFilterFactory(null).Build(json) });

        Assert.Equal("Anna", Assert.Single(result.Data.Cast<Row>()).Name);
    }

    [Fact]
    public void HtmlSanitizer_RemovesScriptsAndInlineHandlers_AndKeepsText()
    {
        var html = HtmlSanitizer.SanitizeHtmlMail("<html><body><p onclick=\"steal()\">Hello</p><script>alert(1)</script><a href=\"javascript:x()\">link</a></body></html>");

        Assert.DoesNotContain("script", html);
        Assert.DoesNotContain("onclick", html);
        Assert.DoesNotContain("javascript:", html);
        Assert.Contains("Hello", html);
    }
}
