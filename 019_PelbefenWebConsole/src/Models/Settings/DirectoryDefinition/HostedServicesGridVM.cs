/*
 * Grid model for hosted services, listing name and last error, with a templated state column and
 * an action column that offers start and stop.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Settings.DirectoryDefinition
{
    public class HostedServicesGridVM : GridReportVM<HostedServiceVM>
    {
        public HostedServicesGridVM() : base("GridHostedServices") { }

        /// <summary>
        /// DataSource is an overridden settable property, initialized once per instance, unlike the
        /// network grid, which builds a new source on each read.
        /// </summary>
        public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("All", "HostedServices");

        public SelectList AvalaibleStates { get; }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("LastError");
            // State is rendered through hostedServiceStateTemplate, with filtering and sorting
            // turned off.
            yield return new GridDataColumn("State").Filterable(false).Sortable(false).Template("hostedServiceStateTemplate");
            yield return new GridActionColumn()
                .AddAction(new GridAction("Start", "start", "fal fa-play"))
                .AddAction(new GridAction("Stop", "stop", "fal fa-stop"));
        }
    }
}
