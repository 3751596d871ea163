/*
 * Configuration for the types-and-views panel component: where types are loaded from, which tabs
 * show, and the handler and widget names the panel uses. Most members are init-only, and many have
 * defaults.
 */
using System.Collections.Generic;
using Kendo.Mvc.UI.Fluent;

namespace Pelbefen.Web.Console.Views.Shared.Components.TypeViewsPanel
{
    public class PanelCustomTab
    {
        /// <summary>
        /// Because these are required, an object initializer must set Title and ContainerId.
        /// </summary>
        public required string Title { get; init; }

        public required string ContainerId { get; init; }

        public bool Selected { get; init; }

        public string ContainerCssClass { get; init; } = "fieldlist p-2";
    }


    public class TypeViewsPanelViewComponentOptions
    {
        public string HeadingText { get; set; }

        public string TypesAction { get; init; }
        public string TypesController { get; init; }
        public object TypesRouteValues { get; init; }

        /// <summary>
        /// When this is null, the component skips loading saved views even if ShowViewsTab is true.
        /// </summary>
        public string GridKey { get; init; }

        public string TreeTemplateId { get; set; }

        public bool EnableFilterTypes { get; set; }

        public string FilterPlaceholder { get; set; }

        public bool ShowViewsTab { get; init; } = true;

        /// <summary>
        /// Null lets the component derive the selection from the request query string; true or
        /// false overrides that.
        /// </summary>
        public bool? TypesTabSelected { get; init; } = null;

        public string TypeSelectHandler { get; init; } = "typeSelect";

        public string ViewChangeHandler { get; init; } = "onAssetViewChange";

        public bool ShowSearch { get; init; } = true;

        public string FlatListTemplateId { get; init; }

        public string FlatListReadAction { get; init; }

        public string FlatListReadController { get; init; }

        public TypesTabMode TypesMode { get; init; } = TypesTabMode.Tree;

        public string FlatListName { get; init; } = "TypesList";

        public string FlatListChangeHandler { get; init; }

        public string FlatListDataBoundHandler { get; init; }

        public string ViewsDataBoundHandler { get; init; }

        /// <summary>
        /// Each options object gets its own empty list, so tabs added to one do not appear in
        /// another.
        /// </summary>
        public List<PanelCustomTab> CustomTabs { get; init; } = new List<PanelCustomTab>();

        public string TabStripName { get; init; } = "tabstrip";

        public string TabStripSelectHandler { get; init; }

        public string ClearHandler { get; init; } = "_page.clearSelectedType";

        public string CollapseHandler { get; init; } = "_page.collapseTypes";
    }




}
