using AutoMapper;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing.Template;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.Helpers;
using Pelbefen.Shared.Models;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTOAnnotations;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Auth;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid
{
    /// <summary>
    /// A report shown as a Kendo grid.
    /// </summary>
    public interface IGridReport : IReport
    {
        IEnumerable<GridColumn> Columns { get; }
        bool IsColumnHidden(string name);
        IFilter Filter { get; set; }
        int PageSize { get; }
        /// <summary>
        /// Hides IReport.DataType on this interface, so code using IGridReport calls this member.
        /// </summary>
        new Type DataType { get; }
        bool AutoFill { get; set; }
        bool EnableScrollInTabStrip { get; set; }
        bool DoNotSelectCurrentTabInTabStrip { get; set; }
        bool ShowDescription { get; set; }
        bool RowClickDetails { get; set; }
        bool Maximize { get; set; }
        bool Checkboxes { get; }
        bool SelectRowOnClick { get; set; }
        /// <summary>
        /// When true, the grid script is written later in the page rather than with the markup.
        /// </summary>
        bool Deffered { get; }
        /// <summary>
        /// When true, grid paging, sort and filter state goes into the page URL.
        /// </summary>
        bool PersistStateToUrl { get; }
        bool DisableFiltering { get; set; }
        bool DisablePagination { get; set; }
        string DetailsPageHref { get; set; }
        bool OpenLinksInNewWindow { get; set; }
        bool ServerExport { get; set; }
        bool ExportExcel { get; set; }
        bool ExportPdf { get; set; }
        bool HasGroups { get; set; }
        /// <summary>
        /// Adds the report groups to the data source; used when HasGroups is true.
        /// </summary>
        void ConfigureGroup(DataSourceGroupDescriptorFactory<object> factory);
        void ConfigureAggregates(DataSourceAggregateDescriptorFactory<object> factory);
        void ConfigureFilters(DataSourceFilterDescriptorFactory<object> factory);
        /// <summary>
        /// Default sort; a null SortDirection leaves the grid unsorted.
        /// </summary>
        string SortField { get; }
        ListSortDirection? SortDirection { get; }
    }
}
