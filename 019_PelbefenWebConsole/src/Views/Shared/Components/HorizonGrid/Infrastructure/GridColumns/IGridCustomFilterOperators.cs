/*
 * Lets a grid column add its own filter operators to Kendo's filterable operators builder, given
 * the owning report and an HTML localizer.
 */
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns
{
    public interface IGridCustomFilterOperators
    {
        void ApplyCustomFilters(IGridReport report, FilterableOperatorsBuilder builder, IHtmlLocalizer localizer);
    }
}
