/*
 * Builds the issue Kanban board's view model from data fetched through the API client. Initialize
 * must run first: it sets the grid key and AJAX data source, builds the issue filter, and loads
 * the attribute definitions and lookup lists. GetCategoryColumns and GetColumns read those fields
 * to build foreign columns and to title columns with translated attribute labels.
 * SelectViewDefinition applies a saved view through the base class, then adds route flags to the
 * same data source for each visible column whose related data the server has to load.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Queries;
using Pelbefen.Web.DTO.Core.Tags.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue {
    /// <summary>
    /// Kanban view model whose items are IssueGridInlineVM rows. Before either column method is
    /// enumerated, Initialize must have filled the attribute list and the select lists, because
    /// every column title and every foreign lookup reads them.
    /// </summary>
    public class IssueKanbanVM : KanbanVM<IssueGridInlineVM> {
        /// <summary>
        /// Attribute definitions used only to find translated column titles by SystemAttributeCode.
        /// The field is null until Initialize runs, so calling FirstOrDefault on it before then
        /// throws.
        /// </summary>
        private List<AttributeDefinitionDto> attributes;
        /// <summary>
        /// Each lookup list uses Id as its value and NameTranslated as its text. Both
        /// GetCategoryColumns (NumericId fields) and GetColumns (Id fields) bind to these same
        /// lists.
        /// </summary>
        public SelectList AvalaibleUrgencies { get; private set; }
        public SelectList AvalaibleImpacts { get; private set; }
        public SelectList AvalaibleStatuses { get; private set; }
        public SelectList AvalaiblePriorities { get; private set; }
        public SelectList AvalaibleTags { get; private set; }
        public SelectList AvalaibleCategories { get; private set; }
        public SelectList AvalaibleCommunicationChannels { get; private set; }

        /// <summary>
        /// Runs eight awaited API calls one after another and stores each result in a field or
        /// property that the column methods and SelectViewDefinition read later. If any call
        /// throws, the remaining calls do not run and their lists stay null.
        /// </summary>
        public async Task Initialize(ApiContext apiContext, AutoMapper.IMapper mapper, IStringLocalizer<IssueVM> issueLocalizer, IStringLocalizer<SharedResource> sharedLocalizer) {
            // The key identifies this board's grid. It differs from the filter key set below.
            Key = "KanbanIssues";
            // SelectViewDefinition casts DataSource back to AjaxGridDataSource and adds route
            // values to this instance. That call therefore depends on this assignment having
            // happened first.
            DataSource = new AjaxGridDataSource("AllForGrid", "Issues");
            // This filter leaves out the cost center and assignee person criteria. It uses its own
            // key, so its state stays apart from other issue filters.
            var filter = new Reports.Issue.IssueFilterVM(issueLocalizer, sharedLocalizer, includeCostCenters: false, includeAssigneePersons: false, key: "FilterIssueKanban");
            // The filter loads its own lookup data through the same API context and mapper before
            // its expression is set and before it is exposed.
            await filter.Initialize(apiContext, mapper);
            // The base class's HorizonFilters becomes the filter's expression.
            filter.Expression = HorizonFilters;
            Filter = filter;
            Maximize = true;
            // Default enum values and false are passed as arguments. The returned list is stored
            // whole and searched once for each titled column, by SystemAttributeCode.
            attributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(default(MHModule), default(BusinessObjectType), false);
            var avaiableUrgenciesList = await apiContext.IssueUrgencies.GetAllAsync();
            AvalaibleUrgencies = new SelectList(avaiableUrgenciesList, "Id", "NameTranslated");
            var avaiableImpactsList = await apiContext.IssueImpacts.GetAllAsync();
            AvalaibleImpacts = new SelectList(avaiableImpactsList, "Id", "NameTranslated");
            var avaiableStatusList = await apiContext.IssueStatuses.GetAllAsync();
            AvalaibleStatuses = new SelectList(avaiableStatusList, "Id", "NameTranslated");
            var avaiablePrioritiesList = await apiContext.IssuePriorities.GetAllAsync();
            AvalaiblePriorities = new SelectList(avaiablePrioritiesList, "Id", "NameTranslated");
            // Tags use Title as their text field; the other lookups use NameTranslated.
            var avaiableTagList = await apiContext.Tag.GetAllAsync();
            AvalaibleTags = new SelectList(avaiableTagList, "Id", "Title");
            var availableIssueCategoryList = await apiContext.IssueCategories.GetAllAsync();
            // Only the categories are sorted by translated name before they become a select list.
            // The other lists keep the order the API returns.
            AvalaibleCategories = new SelectList(availableIssueCategoryList.OrderBy(x => x.NameTranslated), "Id", "NameTranslated");
            var avaiableCommunicationChannelsList = await apiContext.CommunicationChannelClient.GetAllAsync();
            AvalaibleCommunicationChannels = new SelectList(avaiableCommunicationChannelsList, "Id", "NameTranslated");
        }

        /// <summary>
        /// Yields the card-level columns. Each one is bound to a NumericId field and, except for
        /// the communication channel, also to a colour field and a kanban template. A title comes
        /// from the first attribute definition with the matching SystemAttributeCode. If none
        /// matches, the ?. operator passes a null title.
        /// </summary>
        public override IEnumerable<GridColumn> GetCategoryColumns() {
            yield return new GridForeignColumn("IssueCategoryNumericId", AvalaibleCategories).SetColorField("IssueCategoryColor").MinWidth(20).Template("kanbanIssueCategoryTemplate").Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueCategory)?.LabelTranslated);
            // The assignee column fetches its options remotely instead of from a preloaded list.
            // The strings name the source, with Id as the value and FullName as the text. Its
            // title is the fixed string "Assignee", not an attribute label, and the column is
            // hidden.
            yield return new GridForeignColumn("AssigneePersonFirstId", "AllIssueAssignable", "Persons", "Id", "FullName").Template("kanbanAssigneePersonsFormatted").Titled("Assignee").Hide();
            // Urgency and impact allow multiple selection and are hidden. Status and priority also
            // allow multiple selection but stay visible.
            yield return new GridForeignColumn("IssueUrgencyNumericId", AvalaibleUrgencies).SetColorField("IssueUrgencyColor").MinWidth(20).Template("issueUrgencyColorTemplate").Multi().Hide().Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueUrgency)?.LabelTranslated);
            yield return new GridForeignColumn("IssueImpactNumericId", AvalaibleImpacts).SetColorField("IssueImpactColor").MinWidth(20).Template("issueImpactColorTemplate").Multi().Hide().Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueImpact)?.LabelTranslated);
            yield return new GridForeignColumn("IssueStatusNumericId", AvalaibleStatuses).SetColorField("IssueStatusColor").MinWidth(20).Template("issueStatusColorTemplate").Multi().Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueStatus)?.LabelTranslated);
            yield return new GridForeignColumn("IssuePriorityNumericId", AvalaiblePriorities).SetColorField("IssuePriorityColor").MinWidth(20).Template("issuePriorityColorTemplate").Multi().Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssuePriority)?.LabelTranslated);
            // The communication channel column has no colour field and a smaller minimum width
            // (10) than the other foreign columns (20).
            yield return new GridForeignColumn("CommunicationChannelNumericId", AvalaibleCommunicationChannels).MinWidth(10).Template("communicationChannelTemplate").Hide().Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueCommunicationChannel)?.LabelTranslated);
        }

        /// <summary>
        /// Yields the full grid column set in display order, ending with the CRUD column. Only the
        /// category, category path, status, priority, created date and closed date columns are not
        /// marked Hide. The column name strings must match the names checked in
        /// SelectViewDefinition, or the matching include flag stops being sent.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns() {
            // This binds to IssueCategoryId rather than the NumericId field used on the card. It
            // reuses the same category list, whose values come from Id.
            yield return new GridForeignColumn("IssueCategoryId", AvalaibleCategories)
                .MinWidth(20)
                .Template("issueCategoryTemplate")
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueCategory)?.LabelTranslated);
            // No title is set, so the column shows whatever default title the grid column gives
            // it.
            yield return new GridDataColumn("CategoryFullPathName");
            yield return new GridDataColumn("IssueTypeName").Hide();
            yield return new GridForeignColumn("IssueUrgencyId", AvalaibleUrgencies)
                .MinWidth(20)
                .Template("issueUrgencyColorTemplate")
                .Multi()
                .Hide()
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueUrgency)?.LabelTranslated);
            yield return new GridForeignColumn("IssueImpactId", AvalaibleImpacts)
                            .MinWidth(20)
                .Template("issueImpactColorTemplate")
                .Multi()
                .Hide()
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueImpact)?.LabelTranslated);
            yield return new GridForeignColumn("IssueStatusId", AvalaibleStatuses)
                .MinWidth(20)
                .Template("issueStatusColorTemplate")
                .Multi()
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueStatus)?.LabelTranslated);
            yield return new GridForeignColumn("IssuePriorityId", AvalaiblePriorities)
                            .MinWidth(20)
                .Template("issuePriorityColorTemplate")
                .Multi()
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssuePriority)?.LabelTranslated);
            yield return new GridForeignColumn("CommunicationChannelId", AvalaibleCommunicationChannels)
                .MinWidth(10)
                .Template("communicationChannelTemplate")
                .Hide()
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueCommunicationChannel)?.LabelTranslated);
            // All date columns use ShortDateTime formatting. Of these, only CreatedDate and
            // ClosedDate are visible by default.
            yield return new GridDataColumn("ConfirmationDate")
                .Hide()
                .MinWidth(20)
                .Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn("CreatedDate")
                .MinWidth(20)
                .Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn("ClosedDate")
                .MinWidth(20)
                .Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn("ResumedDate")
                .Hide()
                .MinWidth(20)
                .Format(GridDataColumnFormat.ShortDateTime);
            // The due date and suspended-to date take their titles from attribute definitions. The
            // other date columns keep their default titles.
            yield return new GridDataColumn("DueDate")
                            .MinWidth(20)
                .Format(GridDataColumnFormat.ShortDateTime)
                .Hide()
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueDueDate)?.LabelTranslated);
            yield return new GridDataColumn("SuspendedToDate")
                .MinWidth(20)
                .Format(GridDataColumnFormat.ShortDateTime)
                .Hide()
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueSuspendedToDate)?.LabelTranslated);
            // The title is looked up under SystemAttributeCode.AssetDescription.
            yield return new GridDataColumn("Description")
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetDescription)?.LabelTranslated)
                .Hide()
            .Template("issueDescriptionTemplate");
            // Any one of the four document columns, when visible, makes SelectViewDefinition
            // request includeDocuments.
            yield return new GridDataColumn("DocumentsFormatted")
                .Template("issueDocumentsTemplate")
                .Sortable(false)
                .Hide()
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueDocuments)?.LabelTranslated);
            // The three document date columns render with the multi-line text template and can be
            // neither sorted nor filtered.
            yield return new GridDataColumn("DocumentsDate")
                .Template("MultiLineTextTemplate")
                .Sortable(false)
                .Filterable(false)
                .Hide();
            yield return new GridDataColumn("DocumentsReceivedDate")
                .Template("MultiLineTextTemplate")
                .Sortable(false)
                .Filterable(false)
                .Hide();
            yield return new GridDataColumn("DocumentsPostedDate")
                .Template("MultiLineTextTemplate")
                .Sortable(false)
                .Filterable(false)
                .Hide();
            // Most of the Formatted columns from here on each map to one include flag in
            // SelectViewDefinition. Data for a hidden column is not requested, so the server need
            // not load it.
            yield return new GridDataColumn("CostCentersFormatted")
                .Hide()
                .Sortable(false)
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueCostCenters)?.LabelTranslated);
            // Unlike the neighbouring Formatted columns, the reporter organization contacts column
            // stays sortable.
            yield return new GridDataColumn("ReporterOrganizationContactsFormatted")
                .Hide()
                .Sortable(true)
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueReporterOrganizationContact)?.LabelTranslated);
            yield return new GridDataColumn("IssuesFormatted")
                .Template("relatedIssuesNumbersTemplate")
                .Sortable(false)
                .Hide();
            yield return new GridDataColumn("OrganizationsFormatted")
                .Hide()
                .Sortable(false);
            yield return new GridDataColumn("ServiceCompaniesFormatted")
                .Hide().Sortable(false)
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueServiceCompanies)?.LabelTranslated);
            yield return new GridDataColumn("AssetsFormatted")
                .Hide()
                .Filterable(false)
                .Sortable(false)
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueAssets)?.LabelTranslated);
            yield return new GridDataColumn("ProductsFormatted")
                .Hide()
                .Filterable(false)
                .Sortable(false)
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueProducts)?.LabelTranslated);
            yield return new GridDataColumn("ProjectsFormatted")
                .Hide()
                .Filterable(false)
                .Sortable(false)
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueProjects)?.LabelTranslated);
            // The title lookup also requires UserDefined to be false, so a user-defined attribute
            // with the same code is skipped.
            yield return new GridDataColumn("ConfigurationItemsFormatted")
                .Template("issueConfigurationItemsTemplate")
                .Hide().Filterable(true).Sortable(true)
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems && (x.UserDefined == false))?.LabelTranslated);
            yield return new GridDataColumn("PersonsFormatted")
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssuePersons)?.LabelTranslated)
            .Hide()
            .Sortable(false);
            // The reporter, author and resuming person columns have no include flags of their own.
            yield return new GridDataColumn("ReporterName")
                .Template("issueReporterTemplate")
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueReporter)?.LabelTranslated)
                .Hide();
            yield return new GridDataColumn("ReporterEmail")
                .Hide();
            yield return new GridDataColumn("AuthorName")
                .Template("issueAuthorTemplate")
                .Hide();
            yield return new GridDataColumn("AuthorEmail")
                .Hide();
            yield return new GridDataColumn("ResumingName")
                .Hide();
            yield return new GridDataColumn("ReporterOrganizationName").Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueReporterOrganization)?.LabelTranslated).Hide();
            // A visible LastCommentContent column requests includeComments. LastCommentDate is not
            // part of that check.
            yield return new GridDataColumn("LastCommentContent")
                .Hide()
                .Sortable(false)
                .Filterable(true)
                .Template("lastCommentTemplate");
            yield return new GridDataColumn("LastCommentDate")
                .Hide()
                .Filterable(false)
                .Format(GridDataColumnFormat.ShortDateTime);
            // The SLA time and expiry columns below, together with the two elapsed time columns,
            // form the group checked for includeSLA. The three expiry columns share one template.
            yield return new GridDataColumn("ResolutionTime")
                .Hide()
                .Filterable(false)
                .Template("resolutionSLATemplate");
            yield return new GridDataColumn("ResponseTime")
                .Hide()
                .Filterable(false)
                .Template("responseSLATemplate");
            yield return new GridDataColumn("ExpiredInResolution")
                .Hide()
                .MinWidth(20)
                .Template("expiredInSLATemplate");
            yield return new GridDataColumn("ExpiredInResponse")
                .Hide()
                .MinWidth(20)
                .Template("expiredInSLATemplate");
            yield return new GridDataColumn("ExpiredInSLA")
                .Hide()
                .MinWidth(20)
                .Template("expiredInSLATemplate");
            yield return new GridDataColumn("ResolutionElapsedTime")
                .Hide()
                .MinWidth(20);
            yield return new GridDataColumn("ResponseElapsedTime")
                .Hide()
                .MinWidth(20);
            // WorkLogTime alone controls the includeWorkLog flag.
            yield return new GridDataColumn("WorkLogTime")
                .Hide()
                .MinWidth(20);
            yield return new GridDataColumn("AssigneeGroupName")
                .Hide()
            .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssueAssigneeGroup)?.LabelTranslated);
            yield return new GridDataColumn("AssigneePersonsFormatted")
            .Hide();
            yield return new GridDataColumn("ObserversFormatted")
            .Hide();
            // The title is the fixed string "New" instead of an attribute label. The column is not
            // sortable or filterable and needs includeHasNewComment.
            yield return new GridDataColumn("HasNewComment")
                .MinWidth(20)
            .Titled("New")
                .Filterable(false)
                .Sortable(false)
                .Hide()
                .Template("hasNewCommentTemplate");
            yield return new GridDataColumn("ReporterPhoneNumber")
                .Hide();
            yield return new GridDataColumn("ReporterLocation")
                .Hide();
            yield return new GridDataColumn("ReporterDepartment")
                .Hide();
            yield return new GridDataColumn("ReporterCompany")
                .Hide();
            yield return new GridDataColumn("ReporterCostCenter")
                .Hide();
            // Tags is a multi-select foreign column backed by the tag list, which uses Title as
            // its text. Showing it requests includeTags.
            yield return new GridForeignColumn("Tags", AvalaibleTags)
                .Multi()
                .Sortable(false)
                .Filterable(true)
                .Template("tagsInlineTemplate")
                .Hide();
            // Either organizational structure column requests
            // includeReporterOrganizationalStructure. The location structure columns below have no
            // include flag.
            yield return new GridDataColumn("ReporterOrganizationalStructureName")
                .Filterable(true).Sortable(true).Hide();
            yield return new GridDataColumn("ReporterOrganizationalStructureFullName")
                .Hide();
            yield return new GridDataColumn("ReporterLocationStructureName")
                .Filterable(false).Sortable(false).Hide();
            yield return new GridDataColumn("ReporterLocationStructureFullName")
                .Hide();
            // The CRUD column with every action comes last, after all data columns.
            yield return new GridCrudColumn(GridCrudAction.All);
        }

        /// <summary>
        /// Calls the base first, so that IsColumnHidden reflects the selected view definition when
        /// the visibility checks below run. Each route value is added with TryAdd, so a key already
        /// present keeps its earlier value. This method also never removes a flag.
        /// </summary>
        public override void SelectViewDefinition(Guid? id) {
            base.SelectViewDefinition(id);
            ((DataSource as AjaxGridDataSource).RouteData).TryAdd("viewDefinitionId", id);
            // A single visible document column is enough to add the flag. For example, if only
            // DocumentsPostedDate is shown, the first three checks are false, the fourth is true,
            // and includeDocuments is added once.
            if (!IsColumnHidden("DocumentsFormatted") || !IsColumnHidden("DocumentsDate") || !IsColumnHidden("DocumentsReceivedDate") || !IsColumnHidden("DocumentsPostedDate"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeDocuments", true);
            if (!IsColumnHidden("CostCentersFormatted"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeCostCenters", true);
            if (!IsColumnHidden("IssuesFormatted"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeIssues", true);
            if (!IsColumnHidden("OrganizationsFormatted"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeOrganizations", true);
            if (!IsColumnHidden("ServiceCompaniesFormatted"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeServiceCompanies", true);
            if (!IsColumnHidden("AssetsFormatted"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeAssets", true);
            if (!IsColumnHidden("ProductsFormatted"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeProducts", true);
            if (!IsColumnHidden("ProjectsFormatted"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeProjects", true);
            if (!IsColumnHidden("PersonsFormatted"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includePersons", true);
            if (!IsColumnHidden("ConfigurationItemsFormatted"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeConfigurationItems", true);
            if (!IsColumnHidden("LastCommentContent"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeComments", true);
            if (!IsColumnHidden("HasNewComment"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeHasNewComment", true);
            if (!IsColumnHidden("AssigneePersonsFormatted"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeAssigneePersons", true);
            if (!IsColumnHidden("ObserversFormatted"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeObservers", true);
            if (!IsColumnHidden("ReporterOrganizationContactsFormatted"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeReporterOrganizationContacts", true);
            // Either the short or the full organizational structure name is enough to request the
            // structure data.
            if (!IsColumnHidden("ReporterOrganizationalStructureName") || !IsColumnHidden("ReporterOrganizationalStructureFullName"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeReporterOrganizationalStructure", true);
            if (!IsColumnHidden("Tags"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeTags", true);
            // Checks seven columns. The flag is added once if any of them is visible, for example
            // ExpiredInSLA alone.
            if (!IsColumnHidden("ResponseTime") || !IsColumnHidden("ResolutionTime") || !IsColumnHidden("ExpiredInResolution") || !IsColumnHidden("ExpiredInResponse") || !IsColumnHidden("ExpiredInSLA") || !IsColumnHidden("ResolutionElapsedTime") || !IsColumnHidden("ResponseElapsedTime"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeSLA", true);
            // WorkLogTime is the last check. Columns without a check here, such as ReporterName or
            // the date columns, are always served without an extra include flag.
            if (!IsColumnHidden("WorkLogTime"))
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeWorkLog", true);
        }
    }
}
