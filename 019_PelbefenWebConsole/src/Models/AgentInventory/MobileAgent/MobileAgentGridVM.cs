/*
 * Defines the mobile agent grid: its column set, an Ajax data source, and the activation type
 * options used to label the numeric MobileDeviceActivationType. Both constructors build the same
 * three activation options from AgentActivationType; the parameterless one uses the grid key
 * "GridMobileAgent" and labels the work profile option "ProfileOwner", while the keyed one labels
 * it "WorkProfile". Initialize can be awaited after construction to load a saved report definition
 * and copy its filters onto the grid.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Reports.Agent;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;

public class MobileAgentGridVM : GridReportVM<AndroidAgentVM>
{
    /// <summary>
    /// Value is the enum's integer as a string and Text its label, matching the SelectList's value
    /// and text field names.
    /// </summary>
    public SelectList AvalaibleActivationType { get; set; }

    public MobileAgentGridVM() : base("GridMobileAgent")
    {
        var activationTypes = new List<SelectListItem>()
            {
                new() {Text = "Standard", Value = ((int)AgentActivationType.Standard).ToString() },
                new() {Text = "DeviceOwner", Value = ((int)AgentActivationType.DeviceOwner).ToString() },
                new() {Text = "ProfileOwner", Value = ((int)AgentActivationType.WorkProfile).ToString() }
            };
        AvalaibleActivationType = new SelectList(activationTypes, "Value", "Text");
    }

    public MobileAgentGridVM(string key) : base(key)
    {
        var activationTypes = new List<SelectListItem>()
            {
                new() {Text = "Standard", Value = ((int)AgentActivationType.Standard).ToString() },
                new() {Text = "DeviceOwner", Value = ((int)AgentActivationType.DeviceOwner).ToString() },
                new() {Text = "WorkProfile", Value = ((int)AgentActivationType.WorkProfile).ToString() }
            };
        AvalaibleActivationType = new SelectList(activationTypes, "Value", "Text");
    }

    /// <summary>
    /// With no report id this returns at once and leaves HorizonFilters untouched. Otherwise it
    /// fetches the report definition, reads its DataParameters JSON as an agent chart configuration
    /// and copies that configuration's Filters onto the grid, replacing whatever was there.
    /// </summary>
    public async Task Initialize(ApiContext apiContext, Guid? reportId)
    {
        if (reportId == null)
        {
            return;
        }
        var report = await apiContext.ReportDefinitionsClient.GetAsync(reportId.Value);
        var chartConfiguration = new AgentChartConfigurationVM().FromJson(report.DataParameters);
        HorizonFilters = chartConfiguration.Filters;
    }

    /// <summary>
    /// A new data source object is built on every read, pointing the grid at action "All" on
    /// controller "MobileAgents".
    /// </summary>
    public override GridDataSource DataSource => new AjaxGridDataSource("All", "MobileAgents");

    /// <summary>
    /// Columns are yielded in display order and produced lazily each time the method is enumerated.
    /// </summary>
    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn(nameof(AndroidAgentVM.Name))
                .Template("AndroidAgentDeviceNameTemplate");
        yield return new GridDataColumn(nameof(AndroidAgentVM.Model));
        yield return new GridDataColumn(nameof(AndroidAgentVM.Vendor));
        yield return new GridDataColumn(nameof(AndroidAgentVM.IMEINo));
        yield return new GridDataColumn(nameof(AndroidAgentVM.SerialNo));
        yield return new GridDataColumn(nameof(AndroidAgentVM.OperatingSystemVersion))
            .Template("MobileAgentOperatingSystemTemplate");
        yield return new GridDataColumn(nameof(AndroidAgentVM.AgentVersion));

        // nameof yields only the last identifier, so this field path reads "UsedBy.FullName", a
        // nested member of the row.
        yield return new GridDataColumn($"{nameof(AndroidAgentVM.UsedBy)}.{nameof(AndroidAgentVM.UsedBy.FullName)}")
            .Titled("Used by")
            .Template("usedByPersonFullNameLinkTemplate");
        yield return new GridDataColumn(nameof(AndroidAgentVM.LastSeenDate))
            .Format(GridDataColumnFormat.ShortDateTime)
            .Template("MobileAgentLastSeenTemplate");
        // Hidden columns stay part of the grid definition while not displayed.
        yield return new GridDataColumn(nameof(AndroidAgentVM.CreatedDate))
            .Format(GridDataColumnFormat.ShortDateTime)
            .Hide();
        // The foreign column shows the label from AvalaibleActivationType whose Value matches the
        // row's integer activation type.
        yield return new GridForeignColumn(nameof(AndroidAgentVM.MobileDeviceActivationType), AvalaibleActivationType)
            .Template("MobileAgentActivationType");
        yield return new GridDataColumn(nameof(AndroidAgentVM.OrganizationalStructureName)).Hide();
        yield return new GridDataColumn(nameof(AndroidAgentVM.IsConnected)).Template("MobileAgentConnectionStateTemplate");

        yield return new GridCrudColumn(GridCrudAction.Read);
    }
}
