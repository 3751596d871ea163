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
using Pelbefen.Shared.Reports;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO;
using Pelbefen.Web.Console.Helpers;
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
    // The rest of IGridReport (columns, data source, paging, exports, filters) stands in GridReport.cs.
    public partial interface IGridReport : IReport
    {
        /// <summary>
        /// Hides IReport.DataType on this interface, so code using IGridReport calls this member.
        /// </summary>
        bool AutoFill { get; set; }
        bool ShowDescription { get; set; }
        bool RowClickDetails { get; set; }
        bool Maximize { get; set; }
        bool SelectRowOnClick { get; set; }
        /// <summary>
        /// When true, the grid script is written later in the page rather than with the markup.
        /// </summary>
        /// <summary>
        /// When true, grid paging, sort and filter state goes into the page URL.
        /// </summary>
        bool PersistStateToUrl { get; }
        /// <summary>
        /// Adds the report groups to the data source; used when HasGroups is true.
        /// </summary>
        /// <summary>
        /// Default sort; a null SortDirection leaves the grid unsorted.
        /// </summary>
        string SortField { get; }
        ListSortDirection? SortDirection { get; }
    }
}
