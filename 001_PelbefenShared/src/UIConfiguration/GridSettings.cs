/*
 * A list of column settings; Columns stays null until it is assigned.
 */
namespace Pelbefen.Shared.UIConfiguration;

using System.Collections.Generic;

public class GridSettings
{
    public List<GridColumn> Columns { get; set; }

    public GridSettings()
    {
    }
}
