/*
 * Builds the list of filter fields offered for issue reports. Each field is a FilterItem that
 * pairs a key, a label, a value type and a set of operator choices. The constructors point the
 * data source at the issue report data and build the operator dictionaries once, and every later
 * item is given one of them. Initialize must finish before GetItems is enumerated to the end: it
 * loads the custom issue and asset attribute definitions and turns them into extra items, which
 * GetItems yields after its fixed list of built-in issue fields.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.Reports.Issue
{
    public class IssueFilterVM : FilterVM<IssueVM>
    {
        /// <summary>
        /// Supplies the label texts and the label suffixes and prefixes; it stays null after the
        /// parameterless constructor.
        /// </summary>
        private IStringLocalizer _localizer = null!;
        /// <summary>
        /// Operator sets built once by GenerateOperators; each item gets the set that matches its
        /// value type.
        /// </summary>
        private Dictionary<string, string> DateOperators = null!;
        private Dictionary<string, string> TimeOperators = null!;
        private Dictionary<string, string> DropDownOperators = null!;
        private Dictionary<string, string> DropDownTreeOperators = null!;
        private Dictionary<string, string> StringOperators = null!;
        /// <summary>
        /// Holds a single "eq" entry and is used only by the MyIssue and subordinate items in
        /// GetItems.
        /// </summary>
        private Dictionary<string, string> MyIsuueOperators = null!;
        private Dictionary<string, string> BitOperators = null!;
        private Dictionary<string, string> NumberOperators = null!;
        /// <summary>
        /// Items built from attribute definitions by Initialize and appended at the end of
        /// GetItems. Each Initialize call replaces the list, so repeated calls don't pile up items.
        /// </summary>
        private List<FilterItem> attributeValueItems = null!;

        /// <summary>
        /// Passes null route values to the data source and no localizer to GenerateOperators.
        /// Because _localizer stays null, the "eq" operator label falls back to the literal "Like".
        /// </summary>
        public IssueFilterVM() : base("FilterIssue")
        {
            DataSource = new AjaxDataSource("AllReportData", "Issues", null!, 20);
            GenerateOperators();
        }

        /// <summary>
        /// The two flags reach the data source as an anonymous route-value object, and key is
        /// handed to the base constructor.
        /// </summary>
        public IssueFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer,bool includeCostCenters = false, bool includeAssigneePersons = false,string key = "FilterIssue") : base(key)
        {
            DataSource = new AjaxDataSource("AllReportData", "Issues", new { includeCostCenters = includeCostCenters, includeAssigneePersons = includeAssigneePersons }, 20);
            // _localizer must be set before GenerateOperators runs, because that method reads it
            // for the "eq" label; the other operator sets are labelled from sharedlocalizer
            // instead.
            _localizer = localizer;
            GenerateOperators(sharedlocalizer);
        }

        /// <summary>
        /// Loads issue attribute definitions from the HelpDesk module and asset attribute
        /// definitions from the CMDB module through the cached client. It then maps each surviving
        /// definition to one or two filter items by its data type.
        /// </summary>
        public override async Task Initialize(ApiContext apiContext, IMapper mapper)
        {
            attributeValueItems = new List<FilterItem>();

            var attributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk, BusinessObjectType.Issue, false);
            var assetAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset, false);

            // Keeps only the first definition per name, so two definitions that share a name yield
            // one item. It drops system attributes, attributes hidden outside the form, and names
            // with any character other than a letter or digit, so the name adds no dot or other
            // separator to the item key.
            var filteredAttributes = attributes
                .GroupBy(c => c.Name)
                .Select(g => g.First())
                .Where(c => !c.SystemAttributeCode.HasValue && c.IsVisibleOutsideForm && c.Name.All(Char.IsLetterOrDigit));

            foreach (AttributeDefinitionDto attribute in filteredAttributes)
            {
                // The key joins the attribute name and the integer value of its data type; for
                // example, an attribute named Region whose data type has value N gives
                // "HorizonFilter.Attributes.Region.N". Every item starts as "string", and the
                // switch below refines it.
                var filterItem = new FilterItem($"HorizonFilter.Attributes.{attribute.Name}.{((int)attribute.DataType).ToString()}", attribute.LabelTranslated, "string");

                // Data types not listed fall to default, keeping the "string" type set above and
                // getting no operators here.
                switch (attribute.DataType)
                {
                    case Shared.AttributeDataType.Bit:
                        filterItem.Type = "boolean";
                        filterItem.Operators = BitOperators;
                        break;
                    case Shared.AttributeDataType.DateTime:
                        {
                            // Only issue date attributes get the localized "(date)" suffix, which
                            // sets them apart from the days-count item added below.
                            filterItem.Label = attribute.LabelTranslated + " (" + _localizer["date"].Value + ")";
                            filterItem.Type = "date";
                            filterItem.Operators = DateOperators;
                            break;
                        }
                    case Shared.AttributeDataType.Decimal:
                        filterItem.Type = "number";
                        filterItem.Operators = NumberOperators;
                        break;
                    case Shared.AttributeDataType.Numeric:
                        filterItem.Type = "number";
                        filterItem.Operators = NumberOperators;
                        break;
                    case Shared.AttributeDataType.String:
                        filterItem.Type = "string";
                        filterItem.Operators = StringOperators;
                        break;
                    // Dictionary values are filtered by numeric id with drop-down operators, while
                    // dictionary references are filtered as strings with string operators. Both
                    // carry the dictionary definition id for the editor template.
                    case Shared.AttributeDataType.DictionaryValue:
                        filterItem.Type = "number";
                        filterItem.Operators = DropDownOperators;
                        filterItem.DictionaryId = attribute.DictionaryDefinitionId;
                        filterItem.Template("Editor");
                        break;
                    case Shared.AttributeDataType.DictionaryReference:
                        filterItem.Type = "string";
                        filterItem.Operators = StringOperators;
                        filterItem.DictionaryId = attribute.DictionaryDefinitionId;
                        filterItem.Template("Editor");
                        break;
                    default:
                        break;
                }

                attributeValueItems.Add(filterItem);

                // Each date attribute gets a second item whose key inserts "DaysCount" after the
                // name, for example "HorizonFilter.Attributes.DeadlineDaysCount.N", and it offers
                // number operators.
                if (attribute.DataType == Shared.AttributeDataType.DateTime)
                {
                    var filterDaysCountItem = new FilterItem($"HorizonFilter.Attributes.{attribute.Name}DaysCount.{((int)attribute.DataType).ToString()}", attribute.LabelTranslated + " (" + _localizer["days count"] + ")", "number", NumberOperators);
                    attributeValueItems.Add(filterDaysCountItem);
                }
            }

            // Asset attributes face the same name and system-attribute rules but not the
            // visibility check, so asset attributes hidden outside the form still appear.
            var filteredAssetAttributes = assetAttributes
                .GroupBy(c => c.Name)
                .Select(g => g.First())
                .Where(c => !c.SystemAttributeCode.HasValue && c.Name.All(Char.IsLetterOrDigit));

            foreach (AttributeDefinitionDto asa in filteredAssetAttributes)
            {
                // Asset keys carry an "Assets." prefix and their labels a localized "Assets - "
                // prefix, which keeps them apart from issue attributes with the same name.
                FilterItem filterItem = new FilterItem($"Assets.HorizonFilter.Attributes.{asa.Name}.{((int)asa.DataType).ToString()}", $"{_localizer["Assets"]} - {asa.LabelTranslated}", "string");

                switch (asa.DataType)
                {
                    case Shared.AttributeDataType.Bit:
                        filterItem.Type = "boolean";
                        filterItem.Operators = BitOperators;
                        break;
                    // Unlike issue attributes, asset date attributes get no "(date)" label suffix
                    // and no days-count item.
                    case Shared.AttributeDataType.DateTime:
                        {
                            filterItem.Type = "date";
                            filterItem.Operators = DateOperators;
                            break;
                        }
                    case Shared.AttributeDataType.Decimal:
                        filterItem.Type = "number";
                        filterItem.Operators = NumberOperators;
                        break;
                    case Shared.AttributeDataType.Numeric:
                        filterItem.Type = "number";
                        filterItem.Operators = NumberOperators;
                        break;
                    case Shared.AttributeDataType.String:
                        filterItem.Type = "string";
                        filterItem.Operators = StringOperators;
                        break;
                    case Shared.AttributeDataType.DictionaryValue:
                        filterItem.Type = "number";
                        filterItem.Operators = DropDownOperators;
                        filterItem.DictionaryId = asa.DictionaryDefinitionId;
                        filterItem.Template("Editor");
                        break;
                    case Shared.AttributeDataType.DictionaryReference:
                        filterItem.Type = "string";
                        filterItem.Operators = StringOperators;
                        filterItem.DictionaryId = asa.DictionaryDefinitionId;
                        filterItem.Template("Editor");
                        break;
                    default:
                        break;
                }

                attributeValueItems.Add(filterItem);
            }
        }

        /// <summary>
        /// Fills every operator dictionary from FilterOperators with the given localizer, which is
        /// null when called from the parameterless constructor. The single "eq" entry of
        /// MyIsuueOperators is labelled from _localizer and falls back to the literal "Like" when
        /// _localizer is null.
        /// </summary>
        private void GenerateOperators(IStringLocalizer localizer = null!)
        {
            DateOperators = FilterOperators.GetDateOperators(localizer);
            TimeOperators = FilterOperators.GetTimeOperators(localizer);
            DropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            DropDownTreeOperators = FilterOperators.GetDropDownTreeOperators(localizer);
            BitOperators = FilterOperators.GetBitOperators(localizer);
            StringOperators = FilterOperators.GetStringOperators(localizer);
            NumberOperators = FilterOperators.GetNumberOperators(localizer);
            MyIsuueOperators = new Dictionary<string, string>();
            MyIsuueOperators.Add("eq", _localizer?["Like"].Value ?? "Like");
        }

        /// <summary>
        /// Lazy iterator: labels are looked up and items are built only as the caller enumerates,
        /// in this fixed order. Fields picked from lists of ids use drop-down operators and the
        /// "Editor" template, while free-text fields use string operators.
        /// </summary>
        public override IEnumerable<FilterItem> GetItems()
        {
            yield return new FilterItem("HorizonFilter.Description", _localizer["Description"], "string", StringOperators);
            yield return new FilterItem("HorizonFilter.Number", _localizer["Number"], "string", StringOperators);
            yield return new FilterItem("HorizonFilter.Subject", _localizer["Subject"], "string", StringOperators);
            yield return new FilterItem("HorizonFilter.IssueTypeId", _localizer["Ticket type"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.IssueCategoryId", _localizer["Category"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.IssueUrgencyId", _localizer["Urgency"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.IssueImpactId", _localizer["Impact"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.IssueStatusId", _localizer["Status"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.IssuePriorityId", _localizer["Priority"], "number", DropDownOperators).Template("Editor");
            // Each date field is followed by a "(days count)" twin with number operators, the same
            // pairing Initialize builds for date attributes.
            yield return new FilterItem("HorizonFilter.CreatedDate", _localizer["Created date (date)"], "date", DateOperators);
            yield return new FilterItem("HorizonFilter.CreatedDateDaysCount", _localizer["Created date (days count)"], "number", NumberOperators);
            yield return new FilterItem("HorizonFilter.ClosedDate", _localizer["Closed date"], "date", DateOperators);
            yield return new FilterItem("HorizonFilter.ClosedDateDaysCount", _localizer["Closed date (days count)"], "number", NumberOperators);
            yield return new FilterItem("HorizonFilter.DueDate", _localizer["Due date"], "date", DateOperators);
            yield return new FilterItem("HorizonFilter.DueDateDaysCount", _localizer["Due date (days count)"], "number", NumberOperators);
            // The overdue items are yes/no flags that use the bit operators.
            yield return new FilterItem("HorizonFilter.DueDateOverdue", _localizer["Due date - overdue"], "boolean", BitOperators);
            yield return new FilterItem("HorizonFilter.DueDateSLA", _localizer["Due date SLA"], "date", DateOperators);
            yield return new FilterItem("HorizonFilter.DueDateSLADaysCount", _localizer["Due date SLA (days count)"], "number", NumberOperators);
            yield return new FilterItem("HorizonFilter.DueDateSLAOverdue", _localizer["Due date SLA - overdue"], "boolean", BitOperators);
            yield return new FilterItem("HorizonFilter.ReporterId", _localizer["Reporter"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.ReporterOrganizationId", _localizer["Reporter organization"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.AuthorId", _localizer["Author"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.AuthorEmail", _localizer["Author e-mail"], "string", StringOperators);
            yield return new FilterItem("HorizonFilter.ServiceRecipientId", _localizer["Service recipient"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.CostCenters", _localizer["CostCenters"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.AssigneePersons", _localizer["Persons"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.Observers", _localizer["Observers"], "number", DropDownOperators).Template("Editor");
            // These three items are typed "string" but offer only the single "eq" operator of
            // MyIsuueOperators.
            yield return new FilterItem("HorizonFilter.MyIssue", _localizer["MyIssue"], "string", MyIsuueOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.IssueOfMySubordinates", _localizer["IssueOfMySubordinates"], "string", MyIsuueOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.IssueOfMyDirectSubordinates", _localizer["IssueOfMyDirectSubordinates"], "string", MyIsuueOperators).Template("Editor");
            // The remaining-time items use the time operators, while the minute and percentage
            // items after them use plain number operators.
            yield return new FilterItem("HorizonFilter.ResolutionTime", _localizer["RemainingResolutionTime"], "number", TimeOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.ResponseTime", _localizer["RemainingResponseTime"], "number", TimeOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.ResolutionTimeMinutes", _localizer["ResolutionTimeMinutes"], "number", NumberOperators);
            yield return new FilterItem("HorizonFilter.ResponseTimeMinutes", _localizer["ResponseTimeMinutes"], "number", NumberOperators);
            yield return new FilterItem("HorizonFilter.ResolutionTimePercentage", _localizer["ResolutionTimePercentage"], "number", NumberOperators);
            yield return new FilterItem("HorizonFilter.ResponseTimePercentage", _localizer["ResponseTimePercentage"], "number", NumberOperators);
            yield return new FilterItem("HorizonFilter.AssigneeGroupId", _localizer["Assignee Group"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.AssigneeGroupIdInHistory", _localizer["Assignee Group historical"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.ResumedInHistory", _localizer["Resumed issue in history"], "boolean", BitOperators);
            yield return new FilterItem("HorizonFilter.SubcontractorId", _localizer["Subcontractor"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.IssueWorkLogCreatedDate", _localizer["Work log created date"], "date", DateOperators);
            yield return new FilterItem("HorizonFilter.IssueWorkLogCreatedDateDaysCount", _localizer["Work log created date (days count)"], "number", NumberOperators);
            yield return new FilterItem("HorizonFilter.CommunicationChannelId", _localizer["Communication channel"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.IsQuestionnaireFill", _localizer["Is questionnaire fill?"], "boolean", BitOperators);
            // Tags and configuration items are typed "string" yet use drop-down operators with the
            // editor template.
            yield return new FilterItem("HorizonFilter.Tags", _localizer["Tags"], "string", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.ConfigurationItems", _localizer["Configuration items"], "string", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.ObserverGroupId", _localizer["Observer Group"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.JiraTransferredById", _localizer["Jira transferred by"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.JiraIssueStatusId", _localizer["Jira status"], "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.JiraIssuePriorityId", _localizer["Jira priority"], "number", DropDownOperators).Template("Editor");
            // This is the only item that uses the drop-down tree operator set.
            yield return new FilterItem("HorizonFilter.AssigneeManagerId", _localizer["Assignee manager"], "number", DropDownTreeOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.AssigneeJobTitle", _localizer["Assignee job title"], "string", StringOperators);

            // attributeValueItems is created only in Initialize, so that call must finish before
            // enumeration reaches this loop.
            foreach (FilterItem item in attributeValueItems)
            {
                yield return item;
            }
        }
    }
}
