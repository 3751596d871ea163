/*
 * Filter panel item for a tree view; it adds nothing to the base name and state.
 */
namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonFilterPanel.Infrastructure.FilterPaneltems
{
    public class TreeViewFilterPanelItem : FilterPanelItem
    {
        public TreeViewFilterPanelItem()
        {
        }
    }
}
