/*
 * Adds a ListView extension that binds DataBound to the client function ListView.onLstChangeEmpty,
 * which must exist on the page.
 */
using Kendo.Mvc.UI.Fluent;
using Pelbefen.Web.Console.Extensions.ControlsExtensions;

namespace Pelbefen.Web.Console.Extensions.ControlsExtensions
{
    public static class ListViewBuilderExtensions
    {
        public static ListViewBuilder<T> DefaultNoDataTemplate<T>(this ListViewBuilder<T> builder) where T : class
        {
            return builder.Events(e => e.DataBound("ListView.onLstChangeEmpty"));
        }
    }
}
