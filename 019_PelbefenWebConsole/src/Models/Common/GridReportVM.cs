/*
 * Base for a grid report whose rows are of type T. Subclasses supply the column list and the data
 * source, while this class holds the options the grid reads, the available and selected view
 * definitions, a default sort, and optional callbacks for grouping, aggregates and filters. Group,
 * Aggregates and Filters store a callback, and the matching Configure method later runs it, doing
 * nothing when none was stored.
 */
using Kendo.Mvc;
using Kendo.Mvc.UI.Fluent;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Linq.Expressions;

namespace Pelbefen.Web.Console.Models.Common
{
    public abstract class GridReportVM<T> : IGridReport where T : class
    {
        public List<UIViewDefinitionVM> AvalaibleViewDefinitions { get; set; } = new List<UIViewDefinitionVM>();

        public bool PersistStateToUrl { get; set; } = true;

        public bool Editable { get; set; } = true;

        public bool ExportExcel { get; set; } = true;

        public bool ExportPdf { get; set; } = true;

        public GridReportVM(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Calls GetColumns again on each read, so iterator-based overrides rebuild their columns
        /// every time.
        /// </summary>
        public IEnumerable<GridColumn> Columns => GetColumns();

        /// <summary>
        /// The id is stored even when no definition matches it or the list is null.
        /// SelectedViewDefinition is then null, and IsColumnHidden falls back to the column
        /// templates.
        /// </summary>
        public virtual void SelectViewDefinition(Guid? id)
        {
            SelectedViewDefinitionId = id;
            SelectedViewDefinition = AvalaibleViewDefinitions?.FirstOrDefault(v => v.Id == id);
        }

        public Type DataType => typeof(T);

        public virtual GridDataSource DataSource { get; set; }

        /// <summary>
        /// Fixed at 20 rows and not virtual, so subclasses cannot change it.
        /// </summary>
        public int PageSize => 20;

        public Guid? SelectedViewDefinitionId { get; set; }

        public string Key { get; set; }

        public IFilter Filter { get; set; }

        /// <summary>
        /// The first UI configuration of the selected view decides when it gives an answer: true
        /// hides the column, and false shows it even if its template is hidden. Only when there is
        /// no configuration, or it returns null, does the template's Hidden flag decide. For
        /// example, a template with Hidden true and a configuration answering false gives false.
        /// </summary>
        public bool IsColumnHidden(string name)
        {
            var hiddenColumnFromConfiguration = SelectedViewDefinition?.UIConfigurations?.FirstOrDefault()?.IsColumnHidden(name);
            var hiddenColumnFromTemplate = Columns.OfType<GridDataColumn>().Any(c => c.Name == name && c.Hidden);

            if (hiddenColumnFromConfiguration == true || (hiddenColumnFromConfiguration == null && hiddenColumnFromTemplate))
            {
                return true;
            }
            else return false;
        }

        public abstract IEnumerable<GridColumn> GetColumns();

        public UIViewDefinitionVM? SelectedViewDefinition { get; set; }

        public string? HorizonFilters { get; set; }

        public bool AutoFill { get; set; }

        public bool EnableScrollInTabStrip { get; set; }

        public bool DoNotSelectCurrentTabInTabStrip { get; set; }

        public virtual bool Checkboxes => true;

        public virtual bool SelectRowOnClick { get; set; }

        public bool ShowDescription { get; set; }

        public bool Maximize { get; set; }

        public bool RowClickDetails { get; set; }

        public virtual bool Deffered { get; set; }

        public bool Unlocked { get; set; }

        public bool DisableFiltering { get; set; }

        public bool DisablePagination { get; set; }

        public string? DetailsPageHref { get; set; }

        public bool OpenLinksInNewWindow { get; set; }

        public bool ServerExport { get; set; } = false;

        /// <summary>
        /// The default sort is Id ascending until ConfigureDefaultSort replaces both values.
        /// </summary>
        private string sortField = "Id";
        private ListSortDirection? sortDirection = ListSortDirection.Ascending;
        public string SortField => sortField;
        public ListSortDirection? SortDirection => sortDirection;

        public Action<DataSourceGroupDescriptorFactory<object>>? GroupConfigurator { get; private set; }
        public Action<DataSourceAggregateDescriptorFactory<object>>? AggregatesConfigurator { get; private set; }
        public Action<DataSourceFilterDescriptorFactory<object>>? FiltersConfigurator { get; private set; }
        public bool HasGroups { get; set; }

        /// <summary>
        /// Also sets HasGroups, which stays true if the callback is later replaced; Aggregates and
        /// Filters set no such flag.
        /// </summary>
        public void Group(Action<DataSourceGroupDescriptorFactory<object>> configurator)
        {
            HasGroups = true;
            GroupConfigurator = configurator;
        }

        public void Aggregates(Action<DataSourceAggregateDescriptorFactory<object>> configurator)
        {
            AggregatesConfigurator = configurator;
        }

        public void Filters(Action<DataSourceFilterDescriptorFactory<object>> configurator)
        {
            FiltersConfigurator = configurator;
        }

        public void ConfigureGroup(DataSourceGroupDescriptorFactory<object> factory)
        {
            if (GroupConfigurator is not null)
                GroupConfigurator(factory);
        }

        public void ConfigureAggregates(DataSourceAggregateDescriptorFactory<object> factory)
        {
            if (AggregatesConfigurator is not null)
                AggregatesConfigurator(factory);
        }

        /// <summary>
        /// Direction defaults to ascending, so a call with only a field discards an earlier
        /// descending choice.
        /// </summary>
        public void ConfigureDefaultSort(string field, ListSortDirection direction = ListSortDirection.Ascending)
        {
            this.sortField = field;
            this.sortDirection = direction;
        }

        public void ConfigureFilters(DataSourceFilterDescriptorFactory<object> factory)
        {
            if (FiltersConfigurator is not null)
                FiltersConfigurator(factory);
        }
    }
}
