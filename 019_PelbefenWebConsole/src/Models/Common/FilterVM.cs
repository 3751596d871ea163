/*
 * Base for a filter that is identified by a key and typed by T; subclasses fill it by yielding
 * items. Items sorts whatever GetItems returns by OrderBy, which defaults to the label, and does
 * so on every read. The filter also carries an optional expression, a data source and a map of
 * drop-down tree models per key, which starts empty.
 */
using Kendo.Mvc.UI;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;

namespace Pelbefen.Web.Console.Models.Common
{
    public abstract class FilterVM<T> : IFilter
    {
        public FilterVM(string key)
        {
            Key = key;
            DropDoownTreeModels = new Dictionary<string, List<DropDownTreeItemModel>>();
        }

        public string Key { get; }

        protected virtual Func<FilterItem, string> OrderBy { get; set; } = (x) => x.Label;

        /// <summary>
        /// Each access enumerates GetItems again, so costly item building runs once per read.
        /// </summary>
        public IEnumerable<FilterItem> Items => GetItems().OrderBy(OrderBy);

        public abstract IEnumerable<FilterItem> GetItems();

        /// <summary>
        /// Loads what the items offer before the filter is shown; filters that load nothing keep
        /// this no-op.
        /// </summary>
        public virtual System.Threading.Tasks.Task Initialize(Pelbefen.Web.ApiClient.ApiContext apiContext, AutoMapper.IMapper mapper) => System.Threading.Tasks.Task.CompletedTask;

        public virtual AjaxDataSource DataSource { get; set; }

        public Type DataType => typeof(T);

        public string? Expression { get; set; }

        public IDictionary<string, List<DropDownTreeItemModel>> DropDoownTreeModels { get; set; }
    }
}
