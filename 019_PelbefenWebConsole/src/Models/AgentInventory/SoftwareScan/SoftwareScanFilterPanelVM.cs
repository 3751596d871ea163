/*
 * Filter panel model whose items are rebuilt on each read of PanelItems; it currently yields a
 * single tree view item.
 */
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilterPanel.Infrastructure.FilterPaneltems;

namespace Pelbefen.Web.Console.Models.AgentInventory.SoftwareScan;

public class SoftwareScanFilterPanelVM
{
    public IEnumerable<FilterPanelItem> PanelItems => GetPanelItems();

    public IEnumerable<FilterPanelItem> GetPanelItems()
    {
        yield return new TreeViewFilterPanelItem();
    }
}
