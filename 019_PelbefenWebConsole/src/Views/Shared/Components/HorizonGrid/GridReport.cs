/*
 * Holds a grid report: its columns, data source, row type and many display switches, and lets a
 * caller pick a saved view definition that overrides column visibility. IGridReport is the
 * contract. GridReport supplies fixed defaults, many of them switched on, along with the view
 * selection and the hidden-column check. GridReport<T> fixes the row type to T and stores
 * delegates for grouping and aggregates, which run later against Kendo descriptor factories.
 * SelectViewDefinition should run after AvalaibleViewDefinitions is filled, since it looks the id
 * up only once.
 */
using Kendo.Mvc.UI.Fluent;
using Kendo.Mvc.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using Microsoft.AspNetCore.Mvc.Rendering;
using Kendo.Mvc.Extensions;
using Pelbefen.Web.Console.Helpers;
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Models.Settings;
using System.Linq.Expressions;
using Kendo.Mvc;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

public partial interface IGridReport : IReport
{
    IFilter Filter { get; set; }
    IEnumerable<GridColumn> Columns { get; }
    GridDataSource DataSource { get; }
    int PageSize { get; }
    /// <summary>
    /// Datasource data item type
    /// </summary>
    Type DataType { get; }
    bool Checkboxes { get; }
    bool Deffered { get; }
    bool Editable { get; set; }
    bool ExportExcel { get; set; }
    string HorizonFilters { get; set; }
    string Key { get; set; }
    bool ExportPdf { get; set; }
    bool DisableFiltering { get; set; }
    bool DisablePagination { get; set; }
    string DetailsPageHref { get; set; }
    bool OpenLinksInNewWindow { get; set; }
    bool ServerExport { get; set; }
    bool HasGroups { get; set; }
    Guid? SelectedViewDefinitionId { get; set; }
    UIViewDefinitionVM SelectedViewDefinition { get; set; }
    List<UIViewDefinitionVM> AvalaibleViewDefinitions { get; set; }
    void SelectViewDefinition(Guid? id);
    void ConfigureGroup(DataSourceGroupDescriptorFactory<object> factory);
    void ConfigureAggregates(DataSourceAggregateDescriptorFactory<object> factory);
    /// <summary>
    /// The parameter is typed dynamic here and object in GridReport; the compiler treats the two as
    /// the same type, so the abstract member implements this one.
    /// </summary>
    void ConfigureFilters(DataSourceFilterDescriptorFactory<dynamic> factory);
    /// <summary>
    /// Enable scroll in detail tab strip
    /// </summary>
    bool EnableScrollInTabStrip { get; set; }
    bool DoNotSelectCurrentTabInTabStrip { get; set; }
    bool IsColumnHidden(string name);
}


public abstract class GridReport : IGridReport
{
    /// <summary>
    /// columns must not be null. The array is copied, so later changes to it do not reach Columns,
    /// and the view list starts empty rather than null.
    /// </summary>
    public GridReport(GridColumn[] columns, GridDataSource dataSource, Type dataType)
    {
        AvalaibleViewDefinitions = new List<UIViewDefinitionVM>();
        Columns = columns.ToList();
        DataSource = dataSource;
        DataType = dataType;
    }

    public IEnumerable<GridColumn> Columns { get; }
    public GridDataSource DataSource { get; }
    /// <summary>
    /// Fixed at 20 rows and cannot be changed through this class.
    /// </summary>
    public int PageSize => 20;
    public Type DataType { get; private set; }
    public bool AutoFill { get; set; } = true;
    public bool SelectRowOnClick { get; set; } = true;
    public bool ShowDescription { get; set; } = true;
    public bool RowClickDetails { get; set; } = true;
    public bool Maximize { get; set; } = true;
    public bool PersistStateToUrl { get; set; } = true;
    public bool Unlocked { get; set; } = true;

    public bool Editable { get; set; } = true;
    public bool ExportExcel { get; set; } = true;
    public bool ExportPdf { get; set; } = true;
    public Guid? SelectedViewDefinitionId { get; set; }
    public UIViewDefinitionVM SelectedViewDefinition { get; set; }
    public string Key { get; set; }
    public List<UIViewDefinitionVM> AvalaibleViewDefinitions { get; set; }
    public string HorizonFilters { get; set; }
    public bool EnableScrollInTabStrip { get; set; }

    public bool DoNotSelectCurrentTabInTabStrip { get; set; }

    public virtual bool Checkboxes => true;

    public virtual bool Deffered => false;

    public bool DisableFiltering { get; set; } = false;
    public bool DisablePagination { get; set; } = false;

    public string DetailsPageHref { get; set; }
    public bool OpenLinksInNewWindow { get; set; } = false;
    public bool ServerExport { get; set; } = false;
    public bool HasGroups { get; set; }
    public string SortField => sortField;
    public ListSortDirection? SortDirection => sortDirection;

    private string sortField;
    private ListSortDirection? sortDirection;

    public IFilter Filter { get; set; }

    /// <summary>
    /// The id is stored even when no definition matches. SelectedViewDefinition is then null, and
    /// IsColumnHidden falls back to the columns' own Hidden flags.
    /// </summary>
    public virtual void SelectViewDefinition(Guid? id)
    {
        SelectedViewDefinitionId = id;
        SelectedViewDefinition = AvalaibleViewDefinitions?.FirstOrDefault(v => v.Id == id);
    }

    /// <summary>
    /// The first UI configuration of the selected view decides whenever it returns a value, in
    /// either direction. Only a null answer, or no view or configuration at all, lets the column's
    /// Hidden flag decide. Example: configuration false with column Hidden true gives false;
    /// configuration null with column Hidden true gives true. Only GridDataColumn entries are
    /// checked, and any hidden one with that name counts.
    /// </summary>
    public bool IsColumnHidden(string name)
    {
        var isHiddenInConfig = SelectedViewDefinition?.UIConfigurations?.FirstOrDefault()?.IsColumnHidden(name);

        var hidden = Columns.OfType<GridDataColumn>().Any(c => c.Name == name && c.Hidden);

        if((isHiddenInConfig.HasValue && isHiddenInConfig.Value) || (!isHiddenInConfig.HasValue && hidden))            
            return true;

        return false;
    }

    public abstract void ConfigureGroup(DataSourceGroupDescriptorFactory<object> factory);
    public abstract void ConfigureAggregates(DataSourceAggregateDescriptorFactory<object> factory);
    public abstract void ConfigureFilters(DataSourceFilterDescriptorFactory<object> factory);
}

public class GridReport<T> : GridReport where T : class
{
    public Action<DataSourceGroupDescriptorFactory<object>> GroupConfigurator { get; private set; }
    public Action<DataSourceAggregateDescriptorFactory<object>> AggregatesConfigurator { get; private set; }

    /// <summary>
    /// key becomes Key, and the row type passed to the base is typeof(T).
    /// </summary>
    public GridReport(GridColumn[] columns, GridDataSource dataSource, string key) : base(columns, dataSource, typeof(T))
    {
        Key  = key;
    }

    /// <summary>
    /// Replaces any earlier configurator; nothing runs until ConfigureGroup is called.
    /// </summary>
    public void Group(Action<DataSourceGroupDescriptorFactory<object>> configurator)
    {
        GroupConfigurator = configurator;
    }

    /// <summary>
    /// Same replace-and-defer rule as Group, applied through ConfigureAggregates.
    /// </summary>
    public void Aggregates(Action<DataSourceAggregateDescriptorFactory<object>> configurator)
    {
        AggregatesConfigurator = configurator;
    }

    /// <summary>
    /// Without a configurator, the factory is left untouched.
    /// </summary>
    public override void ConfigureGroup(DataSourceGroupDescriptorFactory<object> factory)
    {
        GroupConfigurator?.Invoke(factory);
    }

    public override void ConfigureAggregates(DataSourceAggregateDescriptorFactory<object> factory)
    {
        AggregatesConfigurator?.Invoke(factory);
    }

    /// <summary>
    /// Adds no filter descriptors, so the data source gets no initial filters from this report.
    /// </summary>
    public override void ConfigureFilters(DataSourceFilterDescriptorFactory<object> factory)
    {
    }
}
