using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter
{
    /// <summary>
    /// A filter bound to a report, with its items and the expression they make.
    /// </summary>
    public interface IFilter
    {
        string Key { get; }
        IEnumerable<FilterItem> Items { get; }
        /// <summary>
        /// Filter expression built from the items and kept as a string.
        /// </summary>
        string Expression { get; set; }
        AjaxDataSource DataSource { get; }
        Type DataType { get; }
        /// <summary>
        /// Drop-down tree options for filter items, by key.
        /// </summary>
        IDictionary<string, List<DropDownTreeItemModel>> DropDoownTreeModels { get; set; }
        /// <summary>
        /// Loads what the filter's items offer (dictionaries, lists) before it is shown; filters
        /// that need nothing keep this no-op.
        /// </summary>
        System.Threading.Tasks.Task Initialize(Pelbefen.Web.ApiClient.ApiContext apiContext, AutoMapper.IMapper mapper) => System.Threading.Tasks.Task.CompletedTask;
    }
}
