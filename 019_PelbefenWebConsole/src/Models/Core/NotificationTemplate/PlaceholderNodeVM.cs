/*
 * Holds a tree of labelled placeholder entries: a node whose Placeholder is null groups child
 * Items, and a node with a Placeholder is a leaf. Group and Entry are shorthands for these two
 * shapes.
 */
namespace Pelbefen.Web.Console.Models.Core.NotificationTemplate;

public class PlaceholderNodeVM
{
    public PlaceholderNodeVM()
    {
    }

    public PlaceholderNodeVM(string label, string placeholder, List<PlaceholderNodeVM> items)
    {
        Label = label;
        Placeholder = placeholder;
        Items = items;
    }

    public PlaceholderNodeVM(string label, List<PlaceholderNodeVM> items)
    {
        Label = label;
        Placeholder = null;
        Items = items;
    }

    public string? Label { get; set; }

    public List<PlaceholderNodeVM> Items { get; set; } = new List<PlaceholderNodeVM>();

    public string? Placeholder { get; set; }

    public static PlaceholderNodeVM Group(string label, List<PlaceholderNodeVM> items) =>
        new PlaceholderNodeVM(label, items);

    /// <summary>
    /// Leaves get a fresh empty child list rather than null, so code walking Items needs no null
    /// check for them.
    /// </summary>
    public static PlaceholderNodeVM Entry(string label, string placeholder) =>
        new PlaceholderNodeVM(label, placeholder, new List<PlaceholderNodeVM>());
}
