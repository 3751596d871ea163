/*
 * Builds the view model for the help desk issue grid, whose rows are fetched by AJAX from the
 * AllForGrid action of the Issues controller. Each constructor fixes the grid key and the route
 * values sent with that request. Initialize loads user preferences, optional report or widget
 * filters, issue and asset attribute definitions, lookup lists and a configuration flag, and from
 * them builds the select lists and dynamic column lists. GetColumns yields the fixed columns, then
 * the dynamic lists, then a CRUD column, so Initialize has to be awaited first.
 * SelectViewDefinition applies a saved view and then adds include flags to the route data for each
 * group of related data whose columns are visible.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition;
using Pelbefen.Web.Console.Models.Reports.Issue;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency;
using Pelbefen.Web.DTO.HelpDesk.JiraIssuePriority;
using Pelbefen.Web.DTO.HelpDesk.JiraIssueStatus;
using Pelbefen.Web.DTO.Reports.ReportDefinition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    /// <summary>
    /// Grid rows are IssueGridInlineVM objects; the value accessors set in Initialize and
    /// GetColumns read their Values dictionary and their ResolutionSLA and ResponseSLA members.
    /// </summary>
    public class IssueGridVM : GridReportVM<IssueGridInlineVM>
    {
        /// <summary>
        /// The select lists stay null until Initialize fills them, each with Id as value and a
        /// translated name as text; GetColumns passes them to foreign columns so the grid can show
        /// names in place of stored IDs.
        /// </summary>
        public SelectList AvalaibleUrgencies { get; set; }
        public SelectList AvalaibleImpacts { get; set; }
        public SelectList AvalaibleStatuses { get; set; }
        /// <summary>
        /// Unlike the other lists, Jira statuses use FullPathNameTranslated as their text.
        /// </summary>
        public SelectList AvalaibleJiraStatuses { get; set; }
        public SelectList AvalaiblePriorities { get; set; }
        public SelectList AvalaibleJiraPriorities { get; set; }
        public SelectList AvalaibleCategories { get; set; }
        public SelectList AvalaibleCommunicationChannels { get; set; }
        /// <summary>
        /// Tags are labelled by Title, not by a translated name.
        /// </summary>
        public SelectList AvalaibleTags { get; set; }

        public bool AutoRefreshIssueList { get; set; }
        /// <summary>
        /// These two flags pick the action set of the CRUD column that GetColumns yields last.
        /// </summary>
        public bool DisableRemoval { get; set; }
        public bool DisableDetailsEdit { get; set; }

        /// <summary>
        /// Holds one column per qualifying issue attribute, plus the assignee group aggregation
        /// column appended at the end of Initialize; GetColumns yields it right after the fixed
        /// columns.
        /// </summary>
        private List<GridDataColumn> attributeValueColumns = new();
        /// <summary>
        /// SelectViewDefinition also scans this list to decide whether to request
        /// includeAssetsValues.
        /// </summary>
        private List<GridDataColumn> assetAttributeValueColumns = new();
        /// <summary>
        /// Stays empty unless the status aggregation configuration value is on.
        /// </summary>
        private List<GridDataColumn> statusAggregationAttributeColumns = new();
        /// <summary>
        /// Empty until Initialize runs, so any system attribute lookup in GetColumns made earlier
        /// finds no matching definition.
        /// </summary>
        private List<AttributeDefinitionDto> attributes = new();

        /// <summary>
        /// Set by Initialize to the report name, with the grouping in square brackets when one is
        /// given, or to the widget title; left empty when neither ID is given.
        /// </summary>
        public string ReportOrWidgetName { get; set; } = "";
        /// <summary>
        /// Uses the fixed grid key "GridIssues"; every argument becomes a route value even when
        /// null or false, so new IssueGridVM(reporterId: id, onlyOpenIssues: true) sends
        /// reporterId=id, assigneePersonId=null, onlyOpenIssues=true, lastYear=false.
        /// </summary>
        public IssueGridVM(Guid? reporterId = null, Guid? assigneePersonId = null, bool onlyOpenIssues = false, bool lastYear = false)
            : base("GridIssues")
        {
            // Explicitly specify query parameters in the constructor
            DataSource = new AjaxGridDataSource("AllForGrid", "Issues", new { reporterId, assigneePersonId, onlyOpenIssues, lastYear });
        }
        /// <summary>
        /// Used when drilling down from a report or widget: the grouping objects and column name
        /// travel with every AJAX request, so the server can narrow the rows to the clicked
        /// segment.
        /// </summary>
        public IssueGridVM(string key, Guid? reportId, string? reportGroupingObjectId = null, string? reportSubGroupingObjectId = null, string ? columnName = null, Guid? widgetId = null , string? globalSearch = null)
             : base(key)
        {
            DataSource = new AjaxGridDataSource("AllForGrid", "Issues", new { reportId = reportId, reportGroupingObjectId = reportGroupingObjectId , reportSubGroupingObjectId = reportSubGroupingObjectId, columnName = columnName, widgetId = widgetId });
            // A blank or whitespace search adds no route value. The cast holds because DataSource
            // was set to an AjaxGridDataSource on the line above, and TryAdd leaves an existing
            // globalSearch entry untouched.
            if (!String.IsNullOrWhiteSpace(globalSearch))
                ((AjaxGridDataSource)DataSource).RouteData.TryAdd("globalSearch", globalSearch) ; 
        }
        /// <summary>
        /// Only the controller and action are set; callers add any further route values later.
        /// </summary>
        public IssueGridVM(string key)
            : base(key)
        {
            DataSource = new AjaxGridDataSource("AllForGrid", "Issues");
        }

        /// <summary>
        /// The filter is fully initialized from the API before it is assigned, so Filter never
        /// points at a half-built filter; its key "FilterIssues" is separate from the grid key.
        /// </summary>
        public async Task AddIssueFilterAsync(ApiContext apiContext, IStringLocalizer sharedLocalizer, IStringLocalizer issueLocalizer, IMapper mapper)
        {
            IssueFilterVM filter = new IssueFilterVM(issueLocalizer, sharedLocalizer, false, false, "FilterIssues");
            await filter.Initialize(apiContext, mapper);
            this.Filter = filter;
        }


        /// <summary>
        /// Call once per instance and before GetColumns: the dynamic column lists are only appended
        /// to, never cleared. When both reportId and widgetId are given, the report branch wins and
        /// the widget is ignored.
        /// </summary>
        public async Task Initialize(ApiContext apiContext, TranslationService translationService, Guid? reportId = null, string reportGroupingObjectName = "" , Guid? widgetId = null)
        {
            // These preferences are read before any column is built, because GetColumns switches
            // Number, ChangeNumber and Subject between plain and details-link columns on
            // RowClickDetails.
            var prefs = await apiContext.Configuration.GetUserInterfaceGeneralConfiguration();
            ShowDescription = prefs.IssueDescriptionTooltipIsVisible;
            RowClickDetails = prefs.IssueGridRowClickGoToDetails;

            var statusAggregationAttributSetting = await apiContext.Configuration.GetConfigurationValue(ConfigurationKey.ShowIssueStatusAggregationTimeColumnsOnGrid);
            // The string comparison is exact and case-sensitive, so only the text "True" turns the
            // aggregation columns on; null or any other value leaves them off.
            var showStatusAggregationColumns = statusAggregationAttributSetting == true.ToString();

            Maximize = true;

            if (reportId.HasValue)
            {
                var report = await apiContext.ReportDefinitionsClient.GetAsync(reportId.Value);
                // For a report named "Open issues" with grouping name "Hardware" this gives "Open
                // issues [Hardware]"; an empty or null grouping name adds no suffix.
                ReportOrWidgetName = report.NameTranslated + (!string.IsNullOrEmpty(reportGroupingObjectName) ? (" [" + reportGroupingObjectName + "]" ) : "");
                // The report stores its chart configuration as JSON in DataParameters; only the
                // Filters part is used here, and it becomes the grid's HorizonFilters.
                var parameters = (IssueChartConfigurationVM)new IssueChartConfigurationVM().FromJson(report.DataParameters);
                HorizonFilters = parameters.Filters;
            }
            else if (widgetId.HasValue)
            {
                var widget = await apiContext.WidgetDefinitionClient.GetAsync(widgetId.Value);
                ReportOrWidgetName = widget.TitleTranslated;
                // Widget parameters are plain JSON, deserialized with Json.NET into the issue-list
                // widget parameters; only their filters are carried over to the grid.
                var parameters = JsonConvert.DeserializeObject<WidgetIssuesListParametersVM>(widget.Parameters);

                HorizonFilters = parameters.Filters;

            }
                

            // attribute - static
            attributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk, BusinessObjectType.Issue);
            var dictionaryClient = apiContext.CachedDictionaryDefinitions;
            // dynamic columns
            var allowedSystemAttributeCodes = new List<Guid>() { SystemAttributeCode.IssueDepartment };
            // Keeps user attributes and IssueDepartment that are visible outside the form and
            // whose names are only letters or digits; "Cost2" passes but "Cost_2" does not. An
            // empty name also passes, since All is true on an empty sequence.
            foreach (var attr in attributes.Where(c => (!c.SystemAttributeCode.HasValue || allowedSystemAttributeCodes.Contains(c.SystemAttributeCode.Value)) && c.IsVisibleOutsideForm && c.Name.All(char.IsLetterOrDigit)))
            {
                // The default column reads the attribute value from the row's Values dictionary by
                // attribute name; GetValueOrDefault gives null when the row has no entry for it.
                GridDataColumn column = new GridAttributeValueColumn(attr);
                column.SetValueAccessor<IssueGridInlineVM>(x => x.Values.GetValueOrDefault(attr.Name));

                // Three outcomes: a dictionary-valued attribute gets a foreign column in place of
                // the default, IssueDepartment without a dictionary gets a custom data source
                // column, and everything else keeps the default column.
                if (attr.DictionaryDefinitionId != null)
                {
                    if (attr.DataType == AttributeDataType.DictionaryValue)
                    {
                        // Each dictionary value is translated one at a time by an awaited call, so
                        // a dictionary with many values costs one translation call per value.
                        var dict = await dictionaryClient.GetAsync(attr.DictionaryDefinitionId.Value);
                        var translatedValues = new List<SelectListItem>();
                        foreach (var dictVal in dict.Values)
                        {
                            var translatedValue = await translationService.Translate(dictVal.Value);
                            // Text is the translated value and Value is the dictionary value ID as
                            // a string, which is what the foreign column matches against the
                            // stored ID.
                            translatedValues.Add(new SelectListItem(translatedValue, dictVal.Id.ToString()));
                        }
                        // The list is built over SelectListItem objects, so the data value and
                        // text fields are named by their Value and Text properties.
                        var dictionaryValues = new SelectList(translatedValues, "Value", "Text");
                        // The foreign column is bound to the "Values.<name>" path, allows several
                        // values, starts hidden, carries the translated label and renders through
                        // the dictionary reference template.
                        column = new GridForeignColumn("Values." + attr.Name, dictionaryValues).Multi(true).Hide().Titled(attr.LabelTranslated).Template("DictionaryReferenceTemplate");
                    }
                }
                else 
                {
                    if (attr.SystemAttributeCode == SystemAttributeCode.IssueDepartment)
                    {
                        // For an attribute named Department the bound path becomes
                        // "Values.CustomDataSource_IssueDepartment_Department", so the row data
                        // must carry the value under that prefixed key.
                        column = new GridDataColumn("Values.CustomDataSource_IssueDepartment_" + attr.Name).Hide().Titled(attr.LabelTranslated);
                    }
                }

                // Whichever branch chose the column, exactly one column is added per qualifying
                // attribute.
                attributeValueColumns.Add(column);
            }

            // dynamic asset attribute columns
            var assetsAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset);
            var textAssetsAttributes = assetsAttributes.Where(a => a.DataType == AttributeDataType.String || a.DataType == AttributeDataType.String).ToList();
            // The group title is the label of the issue's built-in IssueAssets attribute, or
            // "Assets" when there is none; with label "Devices" and asset attribute "Serial" the
            // column title reads "Devices - Serial".
            var assetConnectionGroupTitle = attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueAssets && !x.UserDefined)?.LabelTranslated ?? "Assets";
            // System asset attributes and names with characters other than letters or digits are
            // left out, as with the issue attributes above.
            foreach (var attr in textAssetsAttributes.Where(a => !a.SystemAttributeCode.HasValue && a.Name.All(char.IsLetterOrDigit)))
            {
                var column = new GridDataColumn("AssetsValues." + attr.Name)
                    .Hide()
                    .Titled(assetConnectionGroupTitle + " - " + attr.LabelTranslated);
                // Values are treated as text and cannot be sorted; they arrive only when
                // SelectViewDefinition requests includeAssetsValues.
                column.OfType(typeof(string)).Sortable(false);
                assetAttributeValueColumns.Add(column);
            }
            // dynamic optional columns
            var urgencies = await apiContext.IssueUrgencies.GetAllAsync();
            // Each lookup list is fetched once here and reused by the foreign columns in
            // GetColumns and, for statuses, by the aggregation columns below.
            AvalaibleUrgencies = new SelectList(urgencies, "Id", "NameTranslated");

            var impacts = await apiContext.IssueImpacts.GetAllAsync();
            AvalaibleImpacts = new SelectList(impacts, "Id", "NameTranslated");

            var issueStatuses = await apiContext.IssueStatuses.GetAllAsync();
            AvalaibleStatuses = new SelectList(issueStatuses, "Id", "NameTranslated");

            // The full path name is requested before fetching because the list is labelled by
            // FullPathNameTranslated.
            var jiraIssueStatuses = await apiContext.JiraIssueStatuses.WithFullPathName().GetAllAsync();
            AvalaibleJiraStatuses = new SelectList(jiraIssueStatuses, "Id", "FullPathNameTranslated");

            var issuePriorities = await apiContext.IssuePriorities.GetAllAsync();
            AvalaiblePriorities = new SelectList(issuePriorities, "Id", "NameTranslated");

            // The name is requested before fetching because the list is labelled by
            // NameTranslated.
            var jiraIssuePriorities = await apiContext.JiraIssuePriorities.WithName().GetAllAsync();
            AvalaibleJiraPriorities = new SelectList(jiraIssuePriorities, "Id", "NameTranslated");

            var tags = await apiContext.Tag.GetAllAsync();
            AvalaibleTags = new SelectList(tags, "Id", "Title");

            var issueCategories = await apiContext.IssueCategories.GetAllForFilterSelectAsync();
            // Categories are the only list sorted by translated name here; the other lists keep
            // the order the API returns.
            AvalaibleCategories = new SelectList(issueCategories.OrderBy(x => x.NameTranslated), "Id", "NameTranslated");

            var avalaibleCommunicationChannels = await apiContext.CommunicationChannelClient.GetAllAsync();
            AvalaibleCommunicationChannels = new SelectList(avalaibleCommunicationChannels, "Id", "NameTranslated");



            // Aggregation columns are built only when the configuration value read at the top of
            // this method is on.
            if(showStatusAggregationColumns)
            {
                // dynamic status aggregation columns
                var statusAggregationColumn = new GridDataColumn("StatusAggregationAll")
                        .Hide()
                        .Titled("[Agg] Status aggregation")
                        .Template("issueStatusAggregationAllTemplate");
                // The combined column can be neither sorted nor filtered.
                statusAggregationColumn.OfType(typeof(string)).Sortable(false).Filterable(false);
                statusAggregationAttributeColumns.Add(statusAggregationColumn);


                // Runs over AvalaibleStatuses, so it must stay after that list is built; one
                // column is added per issue status.
                foreach (var status in AvalaibleStatuses)
                {
                    // Hyphens in the status ID are replaced with underscores to form the bound
                    // path, so an ID "ab-cd" gives "StatusAggregation.ab_cd" and the title "[Agg]
                    // " followed by the status name.
                    var statusAggregationColumn2 = new GridDataColumn("StatusAggregation." + status.Value.ToString().Replace("-", "_"))
                        .Hide()
                        .Titled("[Agg] " + status.Text)
                        .Template("issueStatusAggregationTemplate");
                    // Per-status aggregation columns cannot be filtered but, unlike the combined
                    // column, remain sortable.
                    statusAggregationColumn2.OfType(typeof(string)).Filterable(false);
                    statusAggregationAttributeColumns.Add(statusAggregationColumn2);
                }
            }
            // The assignee group aggregation column is added whatever the configuration says, and
            // it goes at the end of attributeValueColumns, so it appears right after the issue
            // attribute columns.
            var assigneeGroupAggregationAllColumn = new GridDataColumn("AssigneeGroupAggregationAll")
                       .Hide()
                       .Titled("[Agg] Assignee group aggregation")
                       .Template("issueAssineeGroupAggregationAllTemplate");
            assigneeGroupAggregationAllColumn.OfType(typeof(string)).Sortable(false).Filterable(false);
            // Being the last step of Initialize, this keeps it behind every attribute column added
            // by the loop above.
            attributeValueColumns.Add(assigneeGroupAggregationAllColumn);
        }

        /// <summary>
        /// Yield order is column order. The iterator is lazy and reads the select lists, attribute
        /// definitions and flags when it is enumerated, so run it only after Initialize has
        /// finished.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("AutoNumber").MinWidth(20).Hide();
            // When a row click already opens details, plain columns are used; otherwise
            // GridDetailsColumn makes these values link to the issue details in the Issues
            // controller.
            if (RowClickDetails)
            {
                yield return new GridDataColumn("Number").ConfigureFromSystemAttribute(attributes ,SystemAttributeCode.IssueNumber);
                yield return new GridDataColumn("ChangeNumber").Hide();
                yield return new GridDataColumn("Subject").ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueSubject);
            }
            else
            {
                yield return new GridDetailsColumn("Number", "Issues", null).ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueNumber);
                yield return new GridDetailsColumn("ChangeNumber", "Issues", null).Hide();
                yield return new GridDetailsColumn("Subject", "Issues", null).ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueSubject);
            }
            // The category ID is shown through AvalaibleCategories and configured from the
            // IssueCategory system attribute.
            yield return new GridForeignColumn("IssueCategoryId", AvalaibleCategories).Template("issueCategoryTemplate").ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueCategory);
            // The full path and root category columns are tied to the IssueCategory system
            // attribute, like the category column above.
            yield return new GridDataColumn("CategoryFullPathName").ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueCategory);
            yield return new GridDataColumn("IssueRootCategoryName").ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueCategory).Hide();
            yield return new GridDataColumn("IssueTypeName").Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueType);
            yield return new GridForeignColumn("IssueUrgencyId", AvalaibleUrgencies).Template("issueUrgencyColorTemplate").Multi(true).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueUrgency);
            yield return new GridForeignColumn("IssueImpactId", AvalaibleImpacts).Template("issueImpactColorTemplate").Multi(true).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueImpact);
            // Status and priority are multi-select foreign columns showing names from the lists
            // built in Initialize.
            yield return new GridForeignColumn("IssueStatusId", AvalaibleStatuses).Template("issueStatusColorTemplate").Multi(true).ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueStatus);
            yield return new GridDataColumn("LastStatusChangeDate").Hide().MinWidth(20).Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridForeignColumn("IssuePriorityId", AvalaiblePriorities).Template("issuePriorityColorTemplate").Multi(true).ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssuePriority);
            yield return new GridForeignColumn("CommunicationChannelId", AvalaibleCommunicationChannels).MinWidth(10).Template("communicationChannelTemplate").Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueCommunicationChannel);

            yield return new GridDataColumn("ConfirmationDate").Hide().MinWidth(20).Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn("CreatedDate").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn("UpdatedDate").MinWidth(20).Format(GridDataColumnFormat.ShortDateTime).Hide();
            yield return new GridDataColumn("ClosedDate").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn("ResumedDate").Hide().MinWidth(20).Format(GridDataColumnFormat.ShortDateTime);

            yield return new GridDataColumn("DueDate").MinWidth(20).Format(GridDataColumnFormat.ShortDateTime).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueDueDate);
            yield return new GridDataColumn("DueDateSLA").MinWidth(20).Format(GridDataColumnFormat.ShortDateTime).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueDueDateSLA);
            yield return new GridDataColumn("SuspendedToDate").MinWidth(20).Format(GridDataColumnFormat.ShortDateTime).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueSuspendedToDate);

            yield return new GridDataColumn("Description").Hide().Template("issueDescriptionTemplate").ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueDescription);
            yield return new GridDataColumn("DescriptionPlainText").Hide().Template("issueDescriptionTemplate").ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueDescription);
            // Showing any of these four document columns makes SelectViewDefinition request
            // includeDocuments.
            yield return new GridDataColumn("DocumentsFormatted").Hide().Template("issueDocumentsTemplate").Sortable(false).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueDocuments) ;
            yield return new GridDataColumn("DocumentsDate").Hide().Template("MultiLineTextTemplate").Sortable(false).Filterable(false).Hide();
            yield return new GridDataColumn("DocumentsReceivedDate").Hide().Template("MultiLineTextTemplate").Sortable(false).Filterable(false).Hide();
            yield return new GridDataColumn("DocumentsPostedDate").Hide().Template("MultiLineTextTemplate").Sortable(false).Filterable(false).Hide();

            yield return new GridDataColumn("CostCentersFormatted").Sortable(false).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueCostCenters);
            yield return new GridDataColumn("ReporterOrganizationContactsFormatted").Sortable(true).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueReporterOrganizationContact);

            // The title is the reporter organization contact label plus " - e-mail"; when no such
            // attribute exists the null label joins as empty text, leaving just " - e-mail".
            yield return new GridDataColumn("ReporterOrganizationContactsEmailFormatted").Sortable(true).Hide().Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueReporterOrganizationContact)?.LabelTranslated + " - e-mail").ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReporterOrganizationContact);


            // Each related-issue column has its own include flag in SelectViewDefinition, so
            // showing one does not load the others.
            yield return new GridDataColumn("IssuesFormatted").Sortable(false).Hide().Template("relatedIssuesNumbersTemplate");
            yield return new GridDataColumn("ChildIssuesFormatted").Sortable(false).Hide().Template("relatedChildIssuesNumbersTemplate");
            yield return new GridDataColumn("ParentIssuesFormatted").Sortable(false).Hide().Template("relatedParentIssuesNumbersTemplate");

            yield return new GridDataColumn("OrganizationsFormatted").Sortable(false).Hide();
            yield return new GridDataColumn("ServiceCompaniesFormatted").Sortable(false).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueServiceCompanies);

            // Unlike products and projects, assets and configuration items allow both sorting and
            // filtering.
            yield return new GridDataColumn("AssetsFormatted").Sortable(true).Filterable(true).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueAssets);
            yield return new GridDataColumn("ProductsFormatted").Sortable(false).Filterable(false).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueProducts);
            yield return new GridDataColumn("ProjectsFormatted").Sortable(false).Filterable(false).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueProjects);
            yield return new GridDataColumn("ConfigurationItemsFormatted").Sortable(true).Filterable(true).Hide().Template("issueConfigurationItemsTemplate").ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueConfigurationItems);

            yield return new GridDataColumn("PersonsFormatted").Sortable(false).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssuePersons);

            yield return new GridDataColumn("ReporterName").Hide().Template("issueReporterTemplate").ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueReporter);
            yield return new GridDataColumn("ReporterEmail").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReporterEmail);
            yield return new GridDataColumn("ReporterMangerName").Hide();
            yield return new GridDataColumn("ReporterPhoneNumber").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReporterPhoneNumber);
            yield return new GridDataColumn("ReporterLocation").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReporterLocation);
            yield return new GridDataColumn("ReporterDepartment").Hide();
            yield return new GridDataColumn("ReporterCompany").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReporterCompany);
            yield return new GridDataColumn("ReporterCostCenter").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReporterCostCenter);
            yield return new GridDataColumn("ReporterUserGroupName").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReporterUserGroup);
            yield return new GridDataColumn("ReporterOrganizationName").Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueReporterOrganization);
            // Both reporter organizational structure columns take their visibility from the
            // IssueReporter system attribute.
            yield return new GridDataColumn("ReporterOrganizationalStructureName").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReporter);
            yield return new GridDataColumn("ReporterOrganizationalStructureFullName").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReporter);
            yield return new GridDataColumn("ReporterLocationStructureName").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReporterLocationStructure);
            yield return new GridDataColumn("ReporterLocationStructureFullName").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReporterLocationStructure);
            yield return new GridDataColumn("ReporterLocationStructureTerritorialCode").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReporterLocationStructure);

            yield return new GridDataColumn("AuthorName").Hide().Template("issueAuthorTemplate");
            yield return new GridDataColumn("AuthorEmail").Hide();
            yield return new GridDataColumn("ResumingName").Hide();

            // Showing the content or the author column of the last comment makes
            // SelectViewDefinition request includeComments.
            yield return new GridDataColumn("LastCommentContent").Sortable(false).Filterable(true).Hide() .Template("lastCommentTemplate");
            yield return new GridDataColumn("LastCommentAuthorFullName").Sortable(true).Filterable(true).Hide();
            yield return new GridDataColumn("LastCommentDate").Format(GridDataColumnFormat.ShortDateTime).Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueLastCommentDate);
            yield return new GridDataColumn("LastCommentResolveDescriptionContent").Hide().Template("lastCommentTemplate");
            yield return new GridDataColumn("LastCommentResolveDescriptionDate").Format(GridDataColumnFormat.ShortDateTime).Hide();
            yield return new GridDataColumn("LastCommentCloseDescriptionContent").Hide().Template("lastCommentTemplate");
            yield return new GridDataColumn("LastCommentCloseDescriptionDate").Format(GridDataColumnFormat.ShortDateTime).Hide();

            // The accessor formats the SLA stop date with the general "g" pattern and shows "-"
            // when either the SLA or its stop date is missing.
            yield return new GridDataColumn("ResolutionTime")
                .SetValueAccessor<IssueGridInlineVM>(x => x.ResolutionSLA?.StopDate?.ToString("g") ?? "-")
                .Template("resolutionSLATemplate").Filterable(false).Hide();
            yield return new GridDataColumn("ResponseTime")
                .SetValueAccessor<IssueGridInlineVM>(x => x.ResponseSLA?.StopDate?.ToString("g") ?? "-")
                .Template("responseSLATemplate").Filterable(false).Hide();

            // Minute counts are shown through a template named for days, hours and minutes, and
            // cannot be filtered.
            yield return new GridDataColumn("ResolutionTimeMinutes").Template("minutesToDDHHMMTemplate").Filterable(false).MinWidth(20).Hide();
            yield return new GridDataColumn("ResponseTimeMinutes").Template("minutesToDDHHMMTemplate").Filterable(false).MinWidth(20).Hide();

            yield return new GridDataColumn("ExpiredInResolution").Template("expiredInSLATemplate").MinWidth(20).Hide();
            yield return new GridDataColumn("ExpiredInResponse").Template("expiredInSLATemplate").MinWidth(20).Hide();
            yield return new GridDataColumn("ExpiredInSLA").Template("expiredInSLATemplate").MinWidth(20).Hide();
            yield return new GridDataColumn("ResolutionElapsedTime").MinWidth(20).Hide();
            yield return new GridDataColumn("ResponseElapsedTime").MinWidth(20).Hide();
            // Percentages use the "n2" numeric format, two decimal places.
            yield return new GridDataColumn("ResolutionElapsedTimePercentage").Template("NumericTemplate").Format("n2").Filterable(false).MinWidth(20).Hide();
            yield return new GridDataColumn("ResponseElapsedTimePercentage").Template("NumericTemplate").Format("n2").Filterable(false).MinWidth(20).Hide();

            yield return new GridDataColumn("WorkLogTime").MinWidth(20).Hide();

            yield return new GridDataColumn("AssigneeGroupName").Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueAssigneeGroup);
            yield return new GridDataColumn("AssigneePersonsFormatted").Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueAssigneePerson);
            yield return new GridDataColumn("AssigneePersonsDepartmentsFormatted").Filterable(false).Sortable(false).Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueAssigneePerson);

            yield return new GridDataColumn("ObserversFormatted").Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.IssueObserverPerson);
            // The new-comment marker is titled "New" and needs includeHasNewComment to be sent.
            yield return new GridDataColumn("HasNewComment").MinWidth(20).Titled("New").Filterable(false).Sortable(false).Hide().Template("hasNewCommentTemplate");

            // Tags are a multi-select foreign column over AvalaibleTags, filterable but not
            // sortable.
            yield return new GridForeignColumn("Tags", AvalaibleTags).Multi(true).Sortable(false).Filterable(true).Template("tagsInlineTemplate").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueTags);

            yield return new GridDataColumn("MailBoxConfigurationIncomingMailServer").Hide();
            yield return new GridDataColumn("MailBoxConfigurationName").Hide();

            yield return new GridDataColumn("WorkflowName").Hide();
            yield return new GridDataColumn("WorkflowStageName").Hide();

            // Titles in this block come from the matching system attribute's translated label.
            yield return new GridDataColumn("ServiceRecipientName").Hide().Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipient)?.LabelTranslated).Template("issueServiceRecipientTemplate").ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueServiceRecipient);
            yield return new GridDataColumn("ServiceRecipientLocationStructureName").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueServiceRecipientLocationStructure);
            yield return new GridDataColumn("ServiceRecipientLocationStructureFullName").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueServiceRecipientLocationStructure);
            yield return new GridDataColumn("ServiceRecipientOrganizationalStructureName").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueServiceRecipientOrganizationalStructure);
            yield return new GridDataColumn("ServiceRecipientOrganizationalStructureFullName").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueServiceRecipientOrganizationalStructure);

            yield return new GridDataColumn("IssueReservationFrom").Hide().Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueReservationFrom)?.LabelTranslated).MinWidth(20).Format(GridDataColumnFormat.ShortDateTime).ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReservationFrom);
            yield return new GridDataColumn("IssueReservationTo").Hide().Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueReservationTo)?.LabelTranslated).MinWidth(20).Format(GridDataColumnFormat.ShortDateTime).ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReservationTo);
            yield return new GridDataColumn("IssueReservationDate").Hide().Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueReservationDate)?.LabelTranslated).MinWidth(20).Format(GridDataColumnFormat.ShortDateTime).ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueReservationDate);
            yield return new GridDataColumn("IssueAllDayReservation").Hide().Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueAllDayReservation)?.LabelTranslated).ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueAllDayReservation);
            yield return new GridDataColumn("PlannedChangeDate").Hide().Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssuePlannedChangeDate)?.LabelTranslated).MinWidth(20).Format(GridDataColumnFormat.ShortDateTime).ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssuePlannedChangeDate);


            yield return new GridDataColumn("ArchivedDate").Hide().Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueArchivedDate)?.LabelTranslated).MinWidth(20).Format(GridDataColumnFormat.ShortDateTime).ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueArchivedDate);

            yield return new GridDataColumn("ExternalKey").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.IssueExternalKey);
            yield return new GridDataColumn("JiraIssueLink").Template("linkTemplate").Filterable(false).Sortable(false).Hide();
            // Jira status and priority IDs are shown through the Jira lists built in Initialize.
            yield return new GridForeignColumn("JiraIssueStatusId", AvalaibleJiraStatuses).Multi(true).Template("issueJiraStatusColorTemplate").Hide();
            yield return new GridForeignColumn("JiraIssuePriorityId", AvalaibleJiraPriorities).Multi(true).Template("jiraIssuePriorityColorTemplate").Hide();
            yield return new GridDataColumn("JiraTransferredBy").Hide();

            yield return new GridDataColumn("RecipientMails").Hide();
            yield return new GridDataColumn("RecipientMailsBcc").Hide();
            yield return new GridDataColumn("RecipientMailsCc").Hide();

            yield return new GridDataColumn("CanceledDate").Hide();
            yield return new GridDataColumn("CanceledByName").Hide();

            // Dynamic columns follow the fixed ones in this order: issue attributes with the
            // assignee group aggregation, asset attributes, then status aggregations.
            foreach (var col in attributeValueColumns)
            {
                yield return col;
            }
            foreach (var col in assetAttributeValueColumns)
            {
                yield return col;
            }
            foreach (var col in statusAggregationAttributeColumns)
            {
                yield return col;
            }

            // DisableRemoval false gives All whatever DisableDetailsEdit is; DisableRemoval true
            // with DisableDetailsEdit false gives Read and Update; both true gives Read only.
            var crudCol = !DisableRemoval ? GridCrudAction.All : (!DisableDetailsEdit ? (GridCrudAction.Read | GridCrudAction.Update) : GridCrudAction.Read);
            // The CRUD column is always last.
            yield return new GridCrudColumn(crudCol);
        }
        /// <summary>
        /// The base call applies the saved view first, so IsColumnHidden below reflects that view.
        /// Flags are only added with TryAdd and never removed, so after a second call values from
        /// the first call, including viewDefinitionId, stay in the route data.
        /// </summary>
        public override void SelectViewDefinition(Guid? id)
        {
            base.SelectViewDefinition(id);

            ((DataSource as AjaxGridDataSource).RouteData).TryAdd("viewDefinitionId", id);

            // Each check asks the server for a related collection only when a column that shows it
            // is visible, which keeps requests for views with those columns hidden smaller.
            if (!IsColumnHidden("DocumentsFormatted") || !IsColumnHidden("DocumentsDate") || !IsColumnHidden("DocumentsReceivedDate") || !IsColumnHidden("DocumentsPostedDate")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeDocuments", true);
            if (!IsColumnHidden("CostCentersFormatted")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeCostCenters", true);

            if (!IsColumnHidden("IssuesFormatted")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeIssues", true);
            if (!IsColumnHidden("ChildIssuesFormatted")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeChildIssues", true);
            if (!IsColumnHidden("ParentIssuesFormatted")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeParentIssues", true);

            if (!IsColumnHidden("OrganizationsFormatted")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeOrganizations", true);
            if (!IsColumnHidden("ServiceCompaniesFormatted")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeServiceCompanies", true);

            if (!IsColumnHidden("AssetsFormatted")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeAssets", true);
            // One visible asset attribute column is enough; later visible ones find
            // includeAssetsValues already present and TryAdd leaves it as it is.
            foreach (var col in assetAttributeValueColumns)
            {
                if (!IsColumnHidden(col.Name)) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeAssetsValues", true);
            }
            if (!IsColumnHidden("ProductsFormatted")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeProducts", true);
            if (!IsColumnHidden("ProjectsFormatted")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeProjects", true);
            if (!IsColumnHidden("PersonsFormatted")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includePersons", true);
            if (!IsColumnHidden("ConfigurationItemsFormatted")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeConfigurationItems", true);

            // Content and author of the last comment share one flag; the second TryAdd does
            // nothing when the first already added it.
            if (!IsColumnHidden("LastCommentContent")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeComments", true);
            if (!IsColumnHidden("LastCommentAuthorFullName")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeComments", true);
            if (!IsColumnHidden("HasNewComment")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeHasNewComment", true);

            // The assignee department column is built from the assignee persons data, so either
            // column requests includeAssigneePersons.
            if (!IsColumnHidden("AssigneePersonsFormatted") || !IsColumnHidden("AssigneePersonsDepartmentsFormatted")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeAssigneePersons", true);
            if (!IsColumnHidden("ObserversFormatted")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeObservers", true);

            if (!IsColumnHidden("ReporterOrganizationContactsFormatted")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeReporterOrganizationContacts", true);
            // Either the short or the full reporter organizational structure column requests the
            // same flag.
            if (!IsColumnHidden("ReporterOrganizationalStructureName") || !IsColumnHidden("ReporterOrganizationalStructureFullName")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeReporterOrganizationalStructure", true);

            if (!IsColumnHidden("Tags")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeTags", true);

            // Any one of the eleven SLA-based columns, from stop times to elapsed percentages,
            // requests the SLA data.
            if (!IsColumnHidden("ResponseTime") || !IsColumnHidden("ResolutionTime") || !IsColumnHidden("ExpiredInResolution") || !IsColumnHidden("ExpiredInResponse") || !IsColumnHidden("ResponseTimeMinutes") || !IsColumnHidden("ResolutionTimeMinutes") || !IsColumnHidden("ExpiredInSLA") || !IsColumnHidden("ResolutionElapsedTime") || !IsColumnHidden("ResponseElapsedTime") || !IsColumnHidden("ResolutionElapsedTimePercentage") || !IsColumnHidden("ResponseElapsedTimePercentage")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeSLA", true);

            if (!IsColumnHidden("WorkLogTime")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeWorkLog", true);
            // Either mailbox column requests the mailbox configuration.
            if (!IsColumnHidden("MailBoxConfigurationIncomingMailServer") || !IsColumnHidden("MailBoxConfigurationName")) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeMailBoxConfiguration", true);
        }
    }
}
