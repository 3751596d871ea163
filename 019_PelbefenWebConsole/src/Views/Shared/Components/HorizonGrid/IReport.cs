/*
 * Describes what every report component shares: its grid data source, key, data type, editable and
 * unlocked flags, a HorizonFilters string and the choice among view definitions.
 */
using Kendo.Mvc.Infrastructure;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk;
using Pelbefen.Web.Console.Models.Reports;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridCommands;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonMultiSelect;
using System.Linq.Expressions;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid
{
    public interface IReport
    {
        GridDataSource DataSource { get; }
        bool Editable { get; set; }
        bool Unlocked { get; set; }
        string Key { get; }
        /// <summary>
        /// The chosen view shows up three ways: the id, the nullable view model and the
        /// SelectViewDefinition method, which takes a nullable id; the interface does not tie them
        /// together, so which one to set depends on the implementation.
        /// </summary>
        Guid? SelectedViewDefinitionId { get; set; }
        List<UIViewDefinitionVM> AvalaibleViewDefinitions { get; set; }
        UIViewDefinitionVM? SelectedViewDefinition { get; set; }
        void SelectViewDefinition(Guid? id);
        string HorizonFilters { get; set; }
        Type DataType { get; }
    }
}
