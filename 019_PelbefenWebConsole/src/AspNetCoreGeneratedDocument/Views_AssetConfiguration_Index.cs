/*
 * Renders the asset configuration page: a navigation panel with two groups on the left, and a
 * content pane on the right that starts with a partial view rendered on the server and is replaced
 * by script as items are chosen. Breadcrumbs are fetched first and stored in ViewData before any
 * markup that depends on them. Each panel item carries an HTML id. The inline script's
 * onPanelbarItemSelect reads the id of the active item, loads the matching server view into
 * #ConfigurationPlace, and then binds that view's buttons on a fresh page object. An item's id
 * must match a case label in the script for the item to load anything.
 */
namespace AspNetCoreGeneratedDocument
{
    using global::System;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Razor;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using global::Microsoft.AspNetCore.Mvc.Localization;
    using global::Kendo.Mvc.UI;
    using global::Kendo.Mvc.UI.Fluent;

    /// <summary>
    /// The model type is object and is never read; all content comes from the injected localizers,
    /// the navigation service and the partial view.
    /// </summary>
    internal sealed class Views_AssetConfiguration_Index : RazorPage<object>
    {
        /// <summary>
        /// Output is written in document order, so the steps below run strictly top to bottom.
        /// WriteLiteral emits raw markup, while Write HTML-encodes strings, so localized text
        /// cannot inject tags.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            // The key names this page's place in the navigation tree. The await finishes before
            // any page markup is written.
            var breadcrumbItems = await PageNavigation.GetBreadcrumbsAsync("asset-management.configuration");
            // ViewData is shared by everything rendered in this request, so storing the list under
            // BreadcrumbItems makes it readable elsewhere by that key.
            ViewData["BreadcrumbItems"] = breadcrumbItems;

            WriteLiteral("\r\n<h1 class=\"sr-only\">");
            // The hidden heading uses the shared resource file, while the panel labels below use
            // this view's own localizer.
            Write(SharedLocalizer["Configuration"].Value);

            WriteLiteral("</h1>\r\n\r\n<div class=\"row\">\r\n<div  class=\"left-part margin-left-18 k-shadow box col-md-3" +
            " py-3\">\r\n\r\n    ");
            // The Name becomes the element id, and both the script's '#PanelBarCMDBConfiguration'
            // selector and the CSS rules depend on it. Renaming it here requires changing them
            // too.
            Write(Html.Kendo().PanelBar()
            .Name("PanelBarCMDBConfiguration")
            .HtmlAttributes(new { @class = "ox-list no-border" })
                       .Events(x =>
                       {
                           // This is the name of a global JavaScript function defined in the
                           // script at the end of the page, so the two must stay in sync.
                           x.Select("onPanelbarItemSelect");
                       })
        .ExpandMode(PanelBarExpandMode.Single)
        .Items(panelbar =>
        {
            // The Dictionaries group starts open. Because ExpandMode is Single, opening Others
            // collapses it.
            panelbar.Add()
            .Text(Localizer["Dictionaries"].Value)
            .Expanded(true)
            .Items(x =>
            {
                // This is the only item marked as selected, so it is the highlighted entry when
                // the page first renders.
                x.Add()
                .Text(Localizer["States"].Value).Selected(true)
                .HtmlAttributes(new { id = "cmdb-configuration-states", @class = "ox-list-item no-border" });

                // Each id here must equal a case label in onPanelbarItemSelect. An item whose id
                // has no case leaves the right pane as it was.
                x.Add()
                .Text(Localizer["PhysicalInventoryAssetStates"].Value)
                .HtmlAttributes(new { id = "physical-inventory-asset-states", @class = "ox-list-item no-border" });

                x.Add()
                .Text(Localizer["Mask"].Value)
                .HtmlAttributes(new { id = "asset-global-mask", @class = "ox-list-item no-border" });

                x.Add()
                .Text(Localizer["Product types"].Value)
                .HtmlAttributes(new { id = "product-types", @class = "ox-list-item no-border" });

                x.Add()
                .Text(Localizer["License types"].Value)
                .HtmlAttributes(new { id = "license-types", @class = "ox-list-item no-border" });

                x.Add()
                .Text(Localizer["Warehouse documents"].Value)
                .HtmlAttributes(new { id = "warehouse-documents", @class = "ox-list-item no-border" });

                // The id differs from the label. For example, choosing Manufacturers makes the
                // script match 'vendors', load AssetVendors/GetVendorsView into the pane, and then
                // call bindToButtonAddNewVendorClick.
                x.Add()
                .Text(Localizer["Manufacturers"].Value)
                .HtmlAttributes(new { id = "vendors", @class = "ox-list-item no-border" });

                x.Add()
                .Text(Localizer["Software products"].Value)
                .HtmlAttributes(new { id = "softwareProducts", @class = "ox-list-item no-border" });
            });

            // The Others group starts collapsed. Its items load views whose load callbacks are
            // empty, so no buttons are bound after loading them.
            panelbar.Add()
            .Text(Localizer["Others"].Value)
            .Expanded(false)
            .Items(x =>
            {
                x.Add()
                .Text(Localizer["General"].Value)
                .HtmlAttributes(new { id = "asset-configuration-others-general", @class = "ox-list-item no-border" });

                x.Add()
                .Text(Localizer["Mobile application"].Value)
                .HtmlAttributes(new { id = "asset-configuration-mobile-application", @class = "ox-list-item no-border" });
            });
        }));

            // #ConfigurationPlace is the target of every script load. Each load replaces its whole
            // content, including the initial partial.
            WriteLiteral("\r\n</div>\r\n\r\n<div class=\"right-part col\"  id=\"ConfigurationPlace\">\r\n    ");
            // This server-side partial is the pane's content until the script performs its first
            // load.
            Write(await Html.PartialAsync("~/Views/Partial/CMDBConfiguration/AssetStateWideBlocksListView.cshtml"));

            // On document ready the script calls onPanelbarItemSelect with no event, so the
            // PanelBar.onSelect branch is skipped and the pane is chosen from the panel's current
            // aria-activedescendant. On each selection _page is replaced with a new
            // CMDBConfigurationIndexPage and onLoad runs before loading. Button binding happens
            // inside the jQuery load callback, because the buttons exist only after the fetched
            // markup has been inserted. Product types, License types and Warehouse documents load
            // without a callback.
            WriteLiteral("\r\n</div>\r\n</div>\r\n<style>\r\n" +
            "    #PanelBarCMDBConfiguration.k-panelbar .k-group .k-link {\r\n" +
            "       // font-size: 16px;\r\n" +
            "    }\r\n" +
            "\r\n" +
            "    #PanelBarCMDBConfiguration.k-panelbar .k-header {\r\n" +
            "     //   font-size: 16px;\r\n" +
            "        font-weight: bold;\r\n" +
            "    }\r\n" +
            "</style>\r\n" +
            "\r\n" +
            "<script>\r\n" +
            "    var _page = new CMDBConfigurationIndexPage();\r\n" +
            "\r\n" +
            "    $(document).ready(function () {\r\n" +
            "        _page.onLoad();\r\n" +
            "       \r\n" +
            "        PanelBar.initAll();\r\n" +
            "\r\n" +
            "        onPanelbarItemSelect();\r\n" +
            "    });\r\n" +
            "\r\n" +
            "    function onPanelbarItemSelect(e) {\r\n" +
            "        if (e)\r\n" +
            "            PanelBar.onSelect(e);\r\n" +
            "\r\n" +
            "        var id = $('#PanelBarCMDBConfiguration').attr('aria-activedescendant');\r\n" +
            "\r\n" +
            "        _page = new CMDBConfigurationIndexPage();\r\n" +
            "        _page.onLoad();\r\n" +
            "\r\n" +
            "\r\n" +
            "        switch (id) {\r\n" +
            "            case 'cmdb-configuration-states':\r\n" +
            "                $('#ConfigurationPlace').load('AssetStates/GetAssetStatesListView', function () {\r\n" +
            "                    _page.bindToButtonAddNewCIStateClick();\r\n" +
            "                });\r\n" +
            "                break;\r\n" +
            "            case 'physical-inventory-asset-states':\r\n" +
            "                $('#ConfigurationPlace').load('PhysicalInventoryAssetStates/GetPhysicalInventoryAssetStatesListView', function () {\r\n" +
            "                    _page.bindToButtonAddNewPhysicalInventoryAssetStateClick();\r\n" +
            "                });\r\n" +
            "                break;\r\n" +
            "            case 'asset-global-mask':\r\n" +
            "                $('#ConfigurationPlace').load('Configurations/AssetMask', function () {\r\n" +
            "                    _page.bindToButtonSaveAssetMaskClick();\r\n" +
            "                });\r\n" +
            "                break;\r\n" +
            "            case 'asset-protocols-saving':\r\n" +
            "                $('#ConfigurationPlace').load('Configurations/ProtocolsSavingConfiguration', function () {\r\n" +
            "                    _page.bindToButtonSaveAssetProtocolsClick();\r\n" +
            "                });\r\n" +
            "                break;\r\n" +
            "            case 'product-types':\r\n" +
            "                $('#ConfigurationPlace').load('ProductTypes/Index');\r\n" +
            "                break;\r\n" +
            "            case 'license-types':\r\n" +
            "                $('#ConfigurationPlace').load('LicenseTypes/Index');\r\n" +
            "                break;\r\n" +
            "            case 'warehouse-documents':\r\n" +
            "                $('#ConfigurationPlace').load('Configurations/WarehouseDocuments');\r\n" +
            "                break;\r\n" +
            "            case 'vendors':\r\n" +
            "                $('#ConfigurationPlace').load('AssetVendors/GetVendorsView', function () {\r\n" +
            "                    _page.bindToButtonAddNewVendorClick();\r\n" +
            "                });\r\n" +
            "                break;\r\n" +
            "            case 'softwareProducts':\r\n" +
            "                $('#ConfigurationPlace').load('AssetConfiguration/GetSoftwareProductListView', function () {\r\n" +
            "                    _page.bindToButtonAddNewSoftProductClick();\r\n" +
            "                });\r\n" +
            "                break;\r\n" +
            "            case 'physicalInventories':\r\n" +
            "                $('#ConfigurationPlace').load('AssetConfiguration/GetPhysicalInventoryListView', function () {\r\n" +
            "                    _page.bindToButtonOpenNewInventoryClick();\r\n" +
            "                    _page.bindToButtonCloseInventoryClick();\r\n" +
            "                });\r\n" +
            "                break;\r\n" +
            "            case 'physicalInventoryTeams':\r\n" +
            "                $('#ConfigurationPlace').load('AssetConfiguration/GetPhysicalInventoryTeamsView', function () {\r\n" +
            "                    _page.bindToButtonAddNewTeamClick();\r\n" +
            "                });\r\n" +
            "                break;\r\n" +
            "            case 'asset-configuration-others-general':\r\n" +
            "                $('#ConfigurationPlace').load('AssetConfiguration/GetOthersGeneralView', function () {\r\n" +
            "                });\r\n" +
            "                break;\r\n" +
            "            case 'asset-configuration-mobile-application':\r\n" +
            "                $('#ConfigurationPlace').load('AssetManagement/GetMobileApplicationConfigurationView', function () {\r\n" +
            "                });\r\n" +
            "                break;\r\n" +
            "        }\r\n" +
            "    }\r\n" +
            "</script>\r\n");
        }

        /// <summary>
        /// Properties marked RazorInject are filled from dependency injection before ExecuteAsync
        /// runs, which is why they can start as default!.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; } = default!;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IViewLocalizer Localizer { get; private set; } = default!;
        /// <summary>
        /// In this page the navigation service is used only to fetch breadcrumbs.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IUrlHelper Url { get; private set; } = default!;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IViewComponentHelper Component { get; private set; } = default!;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IHtmlHelper<object> Html { get; private set; } = default!;
    }
}
