/*
 * Base for filter panel items: each carries a name and an untyped State object, and derived types
 * add nothing required.
 */
namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonFilterPanel.Infrastructure.FilterPaneltems
{
    public abstract class FilterPanelItem
    {
        /// <summary>
        /// Filter panel item name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// This property is used to save load the disply state of the filter panel item.
        /// </summary>
        public object State { get; set; }
        protected FilterPanelItem()
        {
        }
    }
}
