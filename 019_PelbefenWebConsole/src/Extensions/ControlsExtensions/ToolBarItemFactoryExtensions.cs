/*
 * Adds toolbar items to Kendo toolbars: command buttons with PelbefenIcon sprites, title
 * templates, separators, select lists and a remote-connection split button. Every button method
 * calls itemFactory.Add() and returns the item builder, so callers can keep configuring it.
 * AddSeparator returns the factory instead, and it reads the items already added, so its result
 * depends on the order of calls. The split button resolves a localizer from the current request's
 * services and builds its menu from a configuration object.
 */
using System.Text.Encodings.Web;

using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;

using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;

using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Extensions.ControlsExtensions
{
    public static class ToolBarItemFactoryExtensions
    {

        /// <summary>
        /// handler is the name of the client click function. text defaults to empty, which gives an
        /// icon-only primary button.
        /// </summary>
        public static ToolBarItemBuilder AddCreateButton(
            this ToolBarItemFactory itemFactory,
            string handler,
            string text = "")
        {
            return itemFactory.Add()
                .Type(CommandType.Button)
                .SpriteCssClass($"far {PelbefenIcon.Common.Add} icon-16")
                .Primary()
                .Click(handler)
                .Text(text);
        }

        /// <summary>
        /// Same as the overload above, but also applies htmlAttributes last to the button element.
        /// </summary>
        public static ToolBarItemBuilder AddCreateButton(
            this ToolBarItemFactory itemFactory,
            string handler,
            object htmlAttributes,
            string text = "")
        {
            return itemFactory.Add()
                .Type(CommandType.Button)
                .SpriteCssClass($"far {PelbefenIcon.Common.Add} icon-16")
                .Primary()
                .Click(handler)
                .Text(text)
                .HtmlAttributes(htmlAttributes);
        }

        /// <summary>
        /// Renders a primary button with the PelbefenIcon.Common.Add sprite and the given click
        /// handler.
        /// </summary>
        public static ToolBarItemBuilder AddPlayButton(
            this ToolBarItemFactory itemFactory,
            string handler,
            string text = "")
        {
            return itemFactory.Add()
                .Type(CommandType.Button)
                .SpriteCssClass($"far {PelbefenIcon.Common.Add} icon-16")
                .Primary()
                .Click(handler)
                .Text(text);
        }

        public static ToolBarItemBuilder AddSaveButton(
            this ToolBarItemFactory itemFactory,
            string handler,
            string text = "")
        {
            return itemFactory.Add()
                .Type(CommandType.Button)
                .SpriteCssClass($"far {PelbefenIcon.Common.Save} icon-16")
                .Primary()
                .Click(handler)
                .Text(text);
        }

        /// <summary>
        /// Unlike create and save, edit and remove are not marked Primary, so they get the base
        /// style.
        /// </summary>
        public static ToolBarItemBuilder AddEditButton(
            this ToolBarItemFactory itemFactory,
            string handler,
            string text = "")
        {
            return itemFactory.Add()
                .Type(CommandType.Button)
                .SpriteCssClass($"far {PelbefenIcon.Common.Edit} icon-16")
                .Click(handler)
                .Text(text);
        }
        
        public static ToolBarItemBuilder AddRemoveButton(
            this ToolBarItemFactory itemFactory,
            string handler,
            string text = "")
        {
            return itemFactory.Add()
                .Type(CommandType.Button)
                .SpriteCssClass($"far {PelbefenIcon.Common.Delete} icon-16")
                .Click(handler)
                .Text(text);
        }
        
        /// <summary>
        /// A null title becomes an empty template, so the item still exists but shows nothing.
        /// </summary>
        public static ToolBarItemBuilder AddTitle(
            this ToolBarItemFactory itemFactory, string title)
            
        {
            return itemFactory.Add().Template(title ?? "");
        }

        /// <summary>
        /// Builds a split button whose main click calls the client function
        /// onRemoteConnectionClick. Its menu entries use fixed ids that client code can bind to.
        /// </summary>
        public static ToolBarItemBuilder AddRemoteConnectionSplitButton(
            this ToolBarItemFactory itemFactory,
            Models.RemoteDesktops.RemoteConnectionButtonConfigurationVM configuration)
        {
            // The localizer comes from the request's service provider, keyed by the configuration
            // view model type. The labels below are looked up through it.
            var localizer = itemFactory.ToolBar.ViewContext.HttpContext.RequestServices.GetService<IStringLocalizer<Models.RemoteDesktops.RemoteConnectionButtonConfigurationVM>>();
            return itemFactory.Add()
                .Type(CommandType.SplitButton)
                .Id("RemoteConnectionBtn")
                .Text(localizer["Remote connection"].Value)
                .Click("onRemoteConnectionClick")
                .SpriteCssClass("fas fa-display mr-2 icon-16")
                .MenuButtons(buttons =>
                {
                    // Menu entries are added in a fixed order: TeamViewer, Mesh Commander, RDP,
                    // VNC, MSRA, then the MZP agent. Each appears only when its flag is set,
                    // except VNC. For example, with only RDPEnabled true the menu holds RDP and
                    // VNC.
                    if (configuration.TeamViewerEnabled)
                    {
                        buttons.Add()
                            .Text(localizer["TeamViewer Connection"].Value)
                            .Id("btnTeamViewerConnection")
                            .SpriteCssClass("fas fa-headset mr-2 icon-16");
                    }
                    if (configuration.MeshCommanderEnabled)
                    {
                        buttons.Add()
                            .Text(localizer["Mesh Commander Connection"].Value)
                            .Id("btnMeshCommanderConnection")
                            .SpriteCssClass("fas fa-m mr-2 icon-16");
                    }
                    if (configuration.RDPEnabled)
                    {
                        buttons.Add()
                            .Text(localizer["RDP"].Value)
                            .Id("btnRDPConnection")
                            .SpriteCssClass("fa-solid fa-laptop-arrow-down mr-2 icon-16");
                    }

                    // VNC has no flag and is added in every case, so the menu is never empty.
                    buttons.Add()
                        .Text(localizer["VNC"].Value)
                        .Id("btnVNCConnection")
                        .SpriteCssClass("fa-solid fa-keyboard mr-2 icon-16");

                    if (configuration.MSRAEnabled)
                    {
                        buttons.Add()
                            .Text(localizer["MSRA"].Value)
                            .Id("btnMSRAConnection")
                            .SpriteCssClass("fa-solid fa-handshake-angle mr-2 icon-16");
                    }

                    // This entry's text is a literal rather than a localized string, and it sets
                    // no sprite.
                    if (configuration.MZPEnabled)
                    {
                        buttons.Add()
                            .Text("Agent ITManager")
                            .Id("btnMZPConnection");
                    }
                })
                .Hidden(configuration.Hidden)
                ;
        }
        
        /// <summary>
        /// Passes the localized string's Value to the string overload.
        /// </summary>
        public static ToolBarItemBuilder AddTitle(
            this ToolBarItemFactory itemFactory, LocalizedHtmlString localizedTitle)
        {
            return itemFactory.AddTitle(localizedTitle.Value);
        }

        /// <summary>
        /// Adds a separator only when the toolbar already has items and the last one is not a
        /// separator. For example, [Create] gets one, while [] and [Create, Separator] stay
        /// unchanged. Repeated calls therefore never stack separators or start the toolbar with
        /// one.
        /// </summary>
        public static ToolBarItemFactory AddSeparator(this ToolBarItemFactory itemFactory)
        {
            var lastItem = itemFactory.ToolBar.Items.LastOrDefault();
            if (lastItem?.Type != CommandType.Separator && itemFactory.ToolBar.Items.Any())
            {
                itemFactory.Add()
                    .Type(CommandType.Separator)
                    .HtmlAttributes(new Dictionary<string, object>
                    {
                        { "aria-hidden", "true" }
                    });
            }
            return itemFactory;
        }

        /// <summary>
        /// Builds a raw select element as the item's template. Only each item's Value and Text are
        /// written, so no option is marked selected.
        /// </summary>
        public static ToolBarItemBuilder AddSelectList(
            this ToolBarItemFactory itemFactory,
            List<SelectListItem> selectList,
            object id)
        {
            // The id, every value and every text are HTML-encoded before being placed into the
            // markup. A null id, value or text becomes an empty string.
            var encoder = HtmlEncoder.Default;
            var dropdown =
                $"<select id=\"{encoder.Encode(Convert.ToString(id) ?? string.Empty)}\" style=\"height: 30px; width: 100px; font-size: 14px\" class=\"k-dropdown-wrap\" >";
            foreach (var item in selectList)
            {
                dropdown += $"<option value=\"{encoder.Encode(item.Value ?? string.Empty)}\">{encoder.Encode(item.Text ?? string.Empty)}</option>";
            }

            dropdown += "</select>";

            return itemFactory.Add()
                .Template(dropdown);
        }


        /// <summary>
        /// Renders a Kendo DropDownList named id, bound to items with the chosen value, to an HTML
        /// string used as the item's template.
        /// </summary>
        public static ToolBarItemBuilder AddSelectList<TModel>(
            this ToolBarItemFactory itemFactory,
            IHtmlHelper<TModel> html,
            string id,
            IEnumerable<SelectListItem> items,
            string? value = null)
        {
            var dropDown = html.Kendo().DropDownList().Name(id)
                .BindTo(items)
                .Value(value);

            return itemFactory.Add()
                .Template(dropDown.ToHtmlString());
        }


    }
}
