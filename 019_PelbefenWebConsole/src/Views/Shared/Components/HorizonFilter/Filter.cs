/*
 * Filter definition handed to the HorizonFilter view: its items, its data source and the type
 * whose properties the items describe. Filter<T> fixes that type to T and also sets the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kendo.Mvc.UI;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter
{
    public class Filter : IFilter
    {
        /// <summary>
        /// Leaves Items, DataSource and DataType null.
        /// </summary>
        public Filter() { }
        public Filter(FilterItem[] items, AjaxDataSource dataSource, Type dataType)
        {
            // Copies the array, so later edits to it do not reach Items; a null array throws.
            Items = items.ToList();
            DataSource = dataSource;
            DataType = dataType;
        }

        public string Key { get; set; }

        /// <inheritdoc />
        public IEnumerable<FilterItem> Items { get; }

        /// <inheritdoc />
        public AjaxDataSource DataSource { get; }

        /// <inheritdoc />
        public Type DataType { get; private set; }

        /// <inheritdoc />
        public string Expression { get; set; }

        /// <inheritdoc />
        public IDictionary<string, List<DropDownTreeItemModel>> DropDoownTreeModels { get; set; }

    }

    public class Filter<T> : Filter
        where T : class
    {
        public Filter(FilterItem[] items, AjaxDataSource dataSource, string key) :
            base(items, dataSource, typeof(T))
        {
            Key = key;
        }
    }
}
