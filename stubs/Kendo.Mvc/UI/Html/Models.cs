// Stands in for the item models of Telerik UI for ASP.NET Core (Kendo.Mvc.UI): plain data holders
// for tree items bound to TreeView and DropDownTree widgets.
namespace Kendo.Mvc.UI;

public interface INavigationItem
{
    string Text { get; set; }
}

public class TreeViewItemModel
{
    public string? Id { get; set; }
    public string? Text { get; set; }
    public string? SpriteCssClass { get; set; }
    public string? ImageUrl { get; set; }
    public string? Url { get; set; }
    public bool Encoded { get; set; } = true;
    public bool Expanded { get; set; }
    public bool Checked { get; set; }
    public bool Selected { get; set; }
    public bool Enabled { get; set; } = true;
    public bool HasChildren { get; set; }
    public IDictionary<string, string> HtmlAttributes { get; set; } = new Dictionary<string, string>();
    public List<TreeViewItemModel> Items { get; set; } = new();
}

public class DropDownTreeItemModel
{
    public string Id { get; set; }
    public string Text { get; set; }
    public string Value { get; set; }
    public string? SpriteCssClass { get; set; }
    public string? ImageUrl { get; set; }
    public bool Encoded { get; set; } = true;
    public bool Expanded { get; set; }
    public bool Checked { get; set; }
    public bool Selected { get; set; }
    public bool Enabled { get; set; } = true;
    public bool HasChildren { get; set; }
    public IDictionary<string, string> HtmlAttributes { get; set; } = new Dictionary<string, string>();
    public List<DropDownTreeItemModel> Items { get; set; } = new();
}

/// <summary>Recurrence-aware event of the Scheduler widget.</summary>
public interface ISchedulerEvent
{
    string Title { get; set; }
    string Description { get; set; }
    bool IsAllDay { get; set; }
    DateTime Start { get; set; }
    DateTime End { get; set; }
    string StartTimezone { get; set; }
    string EndTimezone { get; set; }
    string RecurrenceRule { get; set; }
    string RecurrenceException { get; set; }
}
