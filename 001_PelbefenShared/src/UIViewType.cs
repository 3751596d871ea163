namespace Pelbefen.Shared;

/// <summary>
/// Kind of view a UI view definition belongs to; Web.Console picks the toolbar's script object by
/// it (grid, kanban, otherwise tree list).
/// </summary>
public enum UIViewType
{
    Grid = 0,
    Kanban = 1,
    AssetTreeView = 2,
    DocumentList = 3,
    ConfigurationItemListings = 4,
    Datatable = 5,
    System = 6,
    Predefined = 7,
    Default = 8,
    NORMAL = 9,

    // Other name callers use for the same value.
    GridView = Grid,
}
