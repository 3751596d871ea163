/*
 * Configures the issue work-log grid, its filter and the lookup data its columns need. The
 * constructors choose the Ajax source, optionally with report and grouping route values.
 * InitializeAsync then loads the report name and filters, the configuration-item attribute, and
 * the select lists for work types and billing multipliers. GetColumns reads those fields, so it
 * should be enumerated after InitializeAsync finishes; otherwise the foreign columns get null
 * lists and the configuration-item column gets no title.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Reports.Issue;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Queries;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes;
using Pelbefen.Web.DTO.Reports.ReportDefinition;
using Pelbefen.Web.DTO.Settings;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLog;

public class IssueWorkLogGridVM : GridReportVM<IssueWorkLogGridInlineVM>
{
    /// <summary>
    /// The name starts empty and is set only when InitializeAsync receives a report id.
    /// </summary>
    public string ReportOrWidgetName { get; set; } = "";
    /// <summary>
    /// These three fields stay null until InitializeAsync fills them.
    /// </summary>
    SelectList workTypeSelectList;
    SelectList avalaibleOrganizationContractBillingRateUnitMultipliers { get; set; }
    AttributeDefinitionDto configurationItemAttribute;
    public IssueWorkLogGridVM():base("GridIssueWorkLogs") 
    {
        DataSource = new AjaxGridDataSource("AllForGrid", "IssueWorkLogs", null);
    }
    public IssueWorkLogGridVM(string key):base(key)
    {
        DataSource = new AjaxGridDataSource("AllForGrid", "IssueWorkLogs", null);    
    }

    /// <summary>
    /// Chains to this(key), then replaces that source with one carrying the report id, grouping and
    /// sub-grouping ids and column name, any of which may be null.
    /// </summary>
    public IssueWorkLogGridVM(string key, Guid? reportId, string? reportGroupingObjectId = null, string? reportSubGroupingObjectId = null, string columnName = null):this(key)
    {
        DataSource = new AjaxGridDataSource("AllForGrid", "IssueWorkLogs", new { reportId, reportGroupingObjectId, reportSubGroupingObjectId, columnName });
    }

    /// <summary>
    /// Builds a new filter over the same "AllForGrid"/"IssueWorkLogs" pair and awaits its
    /// initialization with the API context and mapper. Filter is assigned only afterwards, so if
    /// initialization throws, the previous filter stays in place.
    /// </summary>
    public async Task AddIssueWorklogFilter(ApiContext apiContext, IStringLocalizer sharedLocalizer, IStringLocalizer issueLocalizer, AutoMapper.IMapper mapper)
    {
        var filter = new IssueWorkLogFilterVM(issueLocalizer, sharedLocalizer, "FilterIssueWorkLogs");
        filter.DataSource = new AjaxDataSource("AllForGrid", "IssueWorkLogs", null, 20);
        await filter.Initialize(apiContext, mapper);
        Filter = filter;
    }

    /// <summary>
    /// With a report id, the report definition supplies the grid title and the saved filters, which
    /// are parsed from its DataParameters JSON through the chart configuration model. Without an
    /// id, both are left unchanged.
    /// </summary>
    public async Task InitializeAsync(ApiContext context, Guid? reportId)
    {
        if(reportId != null)
        {
            var viewDefinition = (await context.ReportDefinitionsClient.GetAsync((Guid)reportId)) as ReportDefinitionDto;
            this.ReportOrWidgetName = viewDefinition.NameTranslated;
            this.HorizonFilters = ((IssueWorkLogChartConfigurationVM)new IssueWorkLogChartConfigurationVM().FromJson(viewDefinition.DataParameters)).Filters;
        }
        // The attribute is looked up by its system code, and its translated label later titles the
        // configuration items column.
        this.configurationItemAttribute = (AttributeDefinitionDto)(await context.IssueAttributeClient.GetAttributeBySystemCode(SystemAttributeCode.IssueConfigurationItems));

        var allWorkLogTypes = await context.WorklogTypes.GetAllAsync();
        // Option values come from each item's Id, and option texts come from NameTranslated here
        // and from Code for the multipliers.
        workTypeSelectList = new SelectList(allWorkLogTypes, "Id", "NameTranslated");
        var multipliers = await context.OrganizationContractBillingRateUnitMultiplier.GetAllAsync();
        avalaibleOrganizationContractBillingRateUnitMultipliers = new SelectList(multipliers, "Id", "Code");
    }

    public override IEnumerable<GridColumn> GetColumns()
    {
        // The executor column is a details column over "FullName" tied to "Persons", rendered
        // through a link template.
        yield return new GridDetailsColumn("FullName", "Persons", null).Titled("Executor").Template("executedByPersonFullNameLinkTemplate");
        yield return new GridDataColumn("IssueNumber").Titled("Issue").Template("issueLinkTemplate");
        yield return new GridDataColumn("CommunicationChannel").Titled("Communication channel");
        yield return new GridDataColumn("IssueCategory").Titled("Issue category");
        yield return new GridDataColumn("IssueCategoryFullPath").Hide();
        yield return new GridDataColumn("IssueSubject").Template("issueLinkTemplateGeneric").Hide();
        yield return new GridDataColumn("CreatedAt").Format(GridDataColumnFormat.ShortDateTime);
        yield return new GridDataColumn("WorkDate").Format(GridDataColumnFormat.ShortDateTime);
        yield return new GridDataColumn("WorkTime");
        yield return new GridDataColumn("WorkTimeToBilling").Hide();
        yield return new GridDataColumn("Description");
        yield return new GridForeignColumn("WorklogTypeId", workTypeSelectList);
        yield return new GridDataColumn("CreatedDate").Format(GridDataColumnFormat.ShortDateTime).Hide();
        yield return new GridDataColumn("ClosedDate").Format(GridDataColumnFormat.ShortDateTime).Hide();
        yield return new GridDataColumn("ReporterOrganization").Hide();
        yield return new GridDataColumn("ReporterOrganizationalStructure").Hide();
        yield return new GridDataColumn("ReporterLocationStructure").Hide();
        yield return new GridDataColumn("ReporterLocation").Hide();
        yield return new GridDataColumn("ReporterDepartment").Hide();
        yield return new GridDataColumn("ReporterCompany").Hide();
        yield return new GridDataColumn("ReporterCostCenter").Hide();
        yield return new GridForeignColumn("OrganizationContractBillingRateUnitMultiplierId", avalaibleOrganizationContractBillingRateUnitMultipliers).Hide();
        // The title is null when the attribute was not loaded, because of the null-conditional
        // access.
        yield return new GridDataColumn("ConfigurationItemsFormatted").Sortable(true).Filterable(true).Hide().Titled(this.configurationItemAttribute?.LabelTranslated).Template("htmlTemplate");
        // This grid offers only update and delete, with no create action.
        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
    }
    /// <summary>
    /// After the base behaviour, the chosen id is added to the route values as "viewDefinitionId".
    /// TryAdd keeps an existing entry, so a later selection does not replace an id that is already
    /// there. The cast holds while DataSource is still the AjaxGridDataSource every constructor
    /// assigns.
    /// </summary>
    public override void SelectViewDefinition(Guid? id)
    {
        base.SelectViewDefinition(id);
        ((AjaxGridDataSource)this.DataSource).RouteData.TryAdd("viewDefinitionId", id);
    }
}
