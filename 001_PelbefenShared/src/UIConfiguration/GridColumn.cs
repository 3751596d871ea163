/*
 * One grid column setting: its field name and visibility, visible by default.
 */
namespace Pelbefen.Shared.UIConfiguration;

public class GridColumn
{
    public string Field { get; set; }

    public bool Hidden { get; set; } = false;

    public GridColumn()
    {
    }
}
