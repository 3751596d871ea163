/*
 * Builds the option lists a user picks from when setting up an issue chart: metrics, category
 * fields, fields, conditions, date and grouping aggregates, and unit types. The constructor fills
 * three stored lists with fixed entries, localized when a localizer is given. Initialize then
 * appends entries taken from attribute definitions fetched through ApiContext, so the metric,
 * category and field lists are complete only after it has been awaited. Three getters return those
 * stored lists, while the others build a new list on each call from the shared localizer. Calling
 * Initialize again appends the same attribute entries a second time.
 */
using Kendo.Mvc;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using AutoMapper;
using Pelbefen.Shared.Common;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Kendo.Mvc.UI;
using System.Collections.Generic;
using System.Linq.Expressions;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Diagnostics;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.CMDB.Asset;

namespace Pelbefen.Web.Console.Models.Reports.Issue
{
    /// <summary>
    /// Chart configuration for the issue module; each option's Value is the key the chart stores,
    /// and its Text is only the label shown to the user.
    /// </summary>
    public class IssueChartConfigurationVM : ChartConfigurationVM
    {
        /// <summary>
        /// Used only while the constructor builds the metric, category and field lists; when it is
        /// null those lists get the fixed fallback texts.
        /// </summary>
        private IStringLocalizer _localizer;
        /// <summary>
        /// Labels the conditions, aggregates and unit types, which are built on each getter call,
        /// so a null here gives fallback texts at every call.
        /// </summary>
        private IStringLocalizer _sharedlocalizer;
        /// <summary>
        /// Starts with the single "Issue" entry; Initialize appends the numeric issue attributes
        /// after it.
        /// </summary>
        private List<SelectListItem> metricItemList;
        /// <summary>
        /// The base category fields, followed by the attribute entries from Initialize.
        /// </summary>
        private List<SelectListItem> categoryFiledList;
        /// <summary>
        /// A shorter base list than the category fields, extended by Initialize with the same
        /// attribute entries.
        /// </summary>
        private List<SelectListItem> fieldList;

        /// <summary>
        /// Parameterless constructor used by FromJson. It leaves the localizers null, so the three
        /// option lists start with their fixed English entries.
        /// </summary>
        public IssueChartConfigurationVM() : this(null, null) { }

        public IssueChartConfigurationVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer)
        {
            // Both localizers must be assigned before the base lists are built below, because
            // those builders read _localizer to choose their texts.
            _localizer = localizer;
            _sharedlocalizer = sharedlocalizer;
            // The "Issue" value is the metric the report definition selects by default.
            metricItemList = new List<SelectListItem>
            {
                new SelectListItem() { Text = _localizer != null ? _localizer["Issue"].Value : "Issue", Value = "Issue" },
            };
            categoryFiledList = GetBaseCategoryFields();
            fieldList = GetBaseFields();
        }

        /// <summary>
        /// Makes three fetches in turn, one per module and object type, and then appends to the
        /// lists the constructor made, so it must run after construction and before the getters are
        /// read.
        /// </summary>
        public async Task Initialize(ApiContext apiContext)
        {
            List<AttributeDefinitionDto> issueAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk, BusinessObjectType.Issue, true);
            List<AttributeDefinitionDto> assetAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset, true);
            List<AttributeDefinitionDto> issueSolutionAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.KnowledgeBase, BusinessObjectType.IssueSolution, true);
            // Concat is deferred, so each Where below walks all three fetched lists again.
            var mergeList = issueAttributes.Concat(assetAttributes).Concat(issueSolutionAttributes);

            // Only issue attributes, not asset or solution ones, can be metrics: decimal, numeric,
            // or dictionary-backed with a numeric value type. The HasValue test short-circuits, so
            // DictionaryDefinition is read only when an id is set.
            var numericAttribute = issueAttributes.Where(x => x.DataType == AttributeDataType.Decimal || x.DataType == AttributeDataType.Numeric || (x.DictionaryDefinitionId.HasValue && x.DictionaryDefinition.DictionaryValueType == (int)DictionaryValueType.Numeric)).ToList();
            foreach (var item in numericAttribute)
            {
                // A metric's Value is the bare attribute id, so an attribute with Id 42 gives
                // "42".
                metricItemList.Add(new SelectListItem() { Text = item.LabelTranslated, Value = item.Id.ToString() }); ;
            }

            // Takes string attributes from all three modules that have no system attribute code.
            var varcharIssueAttribute = mergeList.Where(x => x.DataType == AttributeDataType.String && !x.SystemAttributeCode.HasValue).ToList();
            foreach (var item in varcharIssueAttribute)
            {
                // The Value wraps the id in a fixed pattern, so Id 17 gives "Attribute17Id". These
                // entries follow the base entries, so the base positions do not change.
                categoryFiledList.Add(new SelectListItem() { Text = item.LabelTranslated, Value = "Attribute" + item.Id.ToString() + "Id" });
                fieldList.Add(new SelectListItem() { Text = item.LabelTranslated, Value = "Attribute" + item.Id.ToString() + "Id" });
            }

            // Takes DateTime attributes from all three modules that have the SingleSelect control
            // type and no system attribute code.
            var dropdownAttribues = mergeList.Where(x => (x.DataType == AttributeDataType.DateTime || x.DataType == AttributeDataType.DateTime) && (x.ControlType == AttributeControlType.SingleSelect || x.ControlType == AttributeControlType.SingleSelect) && !x.SystemAttributeCode.HasValue).ToList();
            foreach (var item in dropdownAttribues)
            {
                // Uses the same "Attribute{Id}Id" value format as the string attributes, so both
                // kinds are stored alike.
                categoryFiledList.Add(new SelectListItem() { Text = item.LabelTranslated, Value = "Attribute" + item.Id.ToString() + "Id" });
                fieldList.Add(new SelectListItem() { Text = item.LabelTranslated, Value = "Attribute" + item.Id.ToString() + "Id" });
            }
        }

        /// <summary>
        /// Twenty entries: the four date fields first, then the lookup fields keyed by id. Each
        /// lookup key differs from its English fallback, such as "Created date" against
        /// "CreatedDay", but only Value is stored.
        /// </summary>
        private List<SelectListItem> GetBaseCategoryFields()
        {
            var fieldItemList = new List<SelectListItem>
            {
                new SelectListItem() { Text = _localizer != null ? _localizer["Created date"].Value : "CreatedDay", Value = "CreatedDate" },
                new SelectListItem() { Text = _localizer != null ? _localizer["Due date"].Value : "DueDay", Value = "DueDate" },
                new SelectListItem() { Text = _localizer != null ? _localizer["Due date SLA"].Value : "DueDaySLA", Value = "DueDateSLA" },
                new SelectListItem() { Text = _localizer != null ? _localizer["Closed date"].Value : "ClosedDay", Value = "ClosedDate" },
                new SelectListItem() { Text = _localizer != null ? _localizer["Priority"].Value : "PriorityName", Value = "IssuePriorityId" },
                new SelectListItem() { Text = _localizer != null ? _localizer["Category"].Value : "CategoryName", Value = "IssueCategoryId" },
                new SelectListItem() { Text = _localizer != null ? _localizer["Impact"].Value : "ImpactName", Value = "IssueImpactId" },
                new SelectListItem() { Text = _localizer != null ? _localizer["Urgency"].Value : "UrgencyName", Value = "IssueUrgencyId" },
                new SelectListItem() { Text = _localizer != null ? _localizer["Status"].Value : "StatusName", Value = "IssueStatusId" },
                new SelectListItem{ Text = _localizer != null ? _localizer["CostCenters"].Value : "CostCenters", Value = "CostCentersId" },
                new SelectListItem{ Text = _localizer != null ? _localizer["Configuration items"].Value : "Configuration items", Value = "ConfigurationItemsId" },
                new SelectListItem{ Text = _localizer != null ? _localizer["Assets"].Value : "Asset", Value = "AssetsId" },
                new SelectListItem{ Text = _localizer != null ? _localizer["AssigneePersons"].Value : "AssigneePersons", Value = "AssigneePersonsId" },
                new SelectListItem() { Text = _localizer != null ? _localizer["Author"].Value : "AuthorName", Value = "AuthorId" },
                new SelectListItem(){ Text = _localizer != null ? _localizer["Reporter"].Value : "ReporterName", Value = "ReporterId" },
                new SelectListItem(){ Text = _localizer != null ? _localizer["Reporter organization"].Value : "ReporterOrganization", Value = "ReporterOrganizationId" },
                new SelectListItem(){ Text = _localizer != null ? _localizer["Communication channel"].Value : "CommunicationChannel", Value = "CommunicationChannelId" },
                new SelectListItem(){ Text = _localizer != null ? _localizer["Reporter Organizational Structure"].Value : "ReporterOrganizationalStructure", Value = "ReporterOrganizationalStructureId" },
                new SelectListItem(){ Text = _localizer != null ? _localizer["Root category"].Value : "Root Category", Value = "RootCategoryId" },
                new SelectListItem(){ Text = _localizer != null ? _localizer["Solution"].Value : "Solution", Value = "IssueSolutionsId" }
            };
            return fieldItemList;
        }

        /// <summary>
        /// Fourteen entries: the category entries without the four date fields, CostCenters and
        /// Assets.
        /// </summary>
        private List<SelectListItem> GetBaseFields()
        {
            List<SelectListItem> fieldItemList = new()
            {
                new SelectListItem() { Text = _localizer != null ? _localizer["Priority"].Value : "PriorityName", Value = "IssuePriorityId" },
                new SelectListItem() { Text = _localizer != null ? _localizer["Category"].Value : "CategoryName", Value = "IssueCategoryId" },
                new SelectListItem() { Text = _localizer != null ? _localizer["Impact"].Value : "ImpactName", Value = "IssueImpactId" },
                new SelectListItem() { Text = _localizer != null ? _localizer["Urgency"].Value : "UrgencyName", Value = "IssueUrgencyId" },
                new SelectListItem() { Text = _localizer != null ? _localizer["Status"].Value : "StatusName", Value = "IssueStatusId" },
                new SelectListItem{ Text = _localizer != null ? _localizer["AssigneePersons"].Value : "AssigneePersons", Value = "AssigneePersonsId" },
                new SelectListItem() { Text = _localizer != null ? _localizer["Author"].Value : "AuthorName", Value = "AuthorId" },
                new SelectListItem(){ Text = _localizer != null ? _localizer["Reporter"].Value : "ReporterName", Value = "ReporterId" },
                new SelectListItem(){ Text = _localizer != null ? _localizer["Reporter organization"].Value : "ReporterOrganization", Value = "ReporterOrganizationId" },
                new SelectListItem(){ Text = _localizer != null ? _localizer["Communication channel"].Value : "CommunicationChannel", Value = "CommunicationChannelId" },
                new SelectListItem(){ Text = _localizer != null ? _localizer["Reporter Organizational Structure"].Value : "ReporterOrganizationalStructure", Value = "ReporterOrganizationalStructureId" },

                new SelectListItem{ Text = _localizer != null ? _localizer["Configuration items"].Value : "Configuration items", Value = "ConfigurationItemsId" },
                new SelectListItem{ Text = _localizer != null ? _localizer["Root category"].Value : "Root Category", Value = "RootCategoryId" },
                new SelectListItem(){ Text = _localizer != null ? _localizer["Solution"].Value : "Solution", Value = "IssueSolutionsId" }
            };
            return fieldItemList;
        }

        /// <summary>
        /// Returns the stored list itself, so it includes whatever Initialize has appended up to
        /// now.
        /// </summary>
        public override IEnumerable<SelectListItem> GetCategoryFileds()
        {
            return categoryFiledList;
        }

        public override IEnumerable<SelectListItem> GetFileds()
        {
            return fieldList;
        }

        public override IEnumerable<SelectListItem> GetMetricsItems()
        {
            return metricItemList;
        }
        /// <summary>
        /// Builds a new two-entry list on each call; the Values "GreaterThan" and "LessThan" are
        /// the stored keys.
        /// </summary>
        public override IEnumerable<SelectListItem> GetConditions()
        {
            List<SelectListItem> conditionItemList = new()
            {
                new SelectListItem(){ Text = _sharedlocalizer != null ? _sharedlocalizer["GreaterThan"].Value : "Greater than", Value = "GreaterThan" },
                new SelectListItem(){ Text = _sharedlocalizer != null ? _sharedlocalizer["LessThan"].Value : "Less than", Value = "LessThan" }
            };
            return conditionItemList;
        }

        /// <summary>
        /// Offers only the calendar periods, Day to Year; each Value is the enum member's integer
        /// as a string.
        /// </summary>
        public override IEnumerable<SelectListItem> GetDateAggregates()
        {
            List<SelectListItem> aggregateItemList = new()
            {
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Day"].Value : "Day", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Day).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Week"].Value : "Week", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Week).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Month"].Value : "Month", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Month).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Quarter"].Value : "Quarter", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Quarter).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Year"].Value : "Year", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Year).ToString() }
            };
            return aggregateItemList;
        }

        /// <summary>
        /// A superset of the date aggregates: None first, then the periods, then grouping by issue
        /// properties. Values again are the enum integers as strings.
        /// </summary>
        public override IEnumerable<SelectListItem> GetAggregates()
        {
            List<SelectListItem> aggregateItemList = new()
            {
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["None"].Value : "None", Value = ((int)Pelbefen.Shared.Reports.Aggregate.None).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Day"].Value : "Day", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Day).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Week"].Value : "Week", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Week).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Month"].Value : "Month", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Month).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Quarter"].Value : "Quarter", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Quarter).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Year"].Value : "Year", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Year).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Category"].Value : "Category", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Category).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["AssigneePerson"].Value : "AssigneePerson", Value = ((int)Pelbefen.Shared.Reports.Aggregate.AssigneePerson).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["AccepteePerson"].Value : "AccepteePerson", Value = ((int)Pelbefen.Shared.Reports.Aggregate.AccepteePerson).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["AssigneeGroup"].Value : "AssigneeGroup", Value = ((int)Pelbefen.Shared.Reports.Aggregate.AssigneeGroup).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Priority"].Value : "Priority", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Priority).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Impact"].Value : "Impact", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Impact).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Type"].Value : "Type", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Type).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Reporter - company"].Value : "Reporter - company", Value = ((int)Pelbefen.Shared.Reports.Aggregate.ReporterCompany).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Reporter - person"].Value : "Reporter - person", Value = ((int)Pelbefen.Shared.Reports.Aggregate.ReporterPerson).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Configuration item"].Value : "Configuration item", Value = ((int)Pelbefen.Shared.Reports.Aggregate.ConfigurationItem).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Asset"].Value : "Asset", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Asset).ToString() },
                new SelectListItem() { Text = _sharedlocalizer != null ? _sharedlocalizer["Reporter organization"].Value : "Reporter organization", Value = ((int)Pelbefen.Shared.Reports.Aggregate.ReporterOrganization).ToString() }
            };
            return aggregateItemList;
        }

        /// <summary>
        /// Sub-aggregates offer exactly the same choices as aggregates, as a new list on each call.
        /// </summary>
        public override IEnumerable<SelectListItem> GetSubAggregates()
        {
            return GetAggregates();
        }

        /// <summary>
        /// Like the other getters, this one falls back to the enum name when _sharedlocalizer is null.
        /// The resource key for each unit is its enum name followed by "_ReportConfig".
        /// </summary>
        public override IEnumerable<SelectListItem> GetUnitTypes()
        {
            // Lists every EReportUnitType value in the order Enum.GetValues returns them; Value is
            // the integer form.
            return Enum.GetValues(typeof(EReportUnitType)).Cast<EReportUnitType>().Select(v => new SelectListItem
            {
                Text = _sharedlocalizer != null ? _sharedlocalizer[v.ToString() + "_ReportConfig"].Value : v.ToString(),
                Value = ((int)v).ToString()
            }).ToList();
        }

        /// <summary>
        /// Replaces only _localizer. The stored lists keep the texts they were built with, and
        /// _sharedlocalizer is left as it is.
        /// </summary>
        public override void SetLocalizer(IStringLocalizer localizer)
        {
            _localizer = localizer;
        }

        /// <summary>
        /// The result is built through the parameterless constructor, so its localizers are not
        /// set and its option lists hold only the fixed entries.
        /// </summary>
        public override IChartConfiguration FromJson(String value)
        {
            // Json.NET returns null when the text is the JSON literal null, and throws on a null
            // string.
            return JsonConvert.DeserializeObject<IssueChartConfigurationVM>(value);
        }
    }
}
