/*
 * Configures the person grid. The constructors set the Ajax data source for the AllForGrid action
 * on Persons and build the language list. Initialize loads job titles, the current user and one
 * column per additional attribute from the API. GetColumns then yields the fixed columns, those
 * attribute columns and, with permission, a CRUD column. GetColumns reads the user and the lists
 * that Initialize sets, so Initialize must finish before the columns are enumerated. When a saved
 * view is selected, UpdateColumnVisibility adds a route flag to the data source for each visible
 * column that needs related data.
 */
using Kendo.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class PersonGridVM : GridReportVM<PersonGridInlineVM>
    {
        /// <summary>
        /// Set only by Initialize and read at the end of GetColumns for the permission check.
        /// </summary>
        private ClaimsPrincipal user;

        /// <summary>
        /// organizationId goes into the data source route values as OrganizationId, next to
        /// WithOrganizations = true.
        /// </summary>
        public PersonGridVM(string gridName, Guid? organizationId = null) : base(gridName)
        {
            this.Maximize = true;
            // Each LanguageCode becomes an item whose value is the enum's integer as text and
            // whose text is its short culture string; a code with value 1, for example, gives
            // Value "1". The Language foreign column maps stored values to these texts.
            this.AvalaibleLanguages = new SelectList(Enum.GetValues<LanguageCode>().Select(x => new SelectListItem
            {
                Value = ((int)x).ToString(),
                Text = x.GetCultureStringShort()
            }).ToList(), "Value", "Text");
            this.DataSource = new AjaxGridDataSource("AllForGrid", "Persons", new { WithOrganizations = true, OrganizationId = organizationId });
        }

        /// <summary>
        /// Chains to the named constructor with grid name "GridPersons", then replaces the data
        /// source set there with one carrying only WithOrganizations = true, without
        /// OrganizationId.
        /// </summary>
        public PersonGridVM() : this("GridPersons")
        {
            this.DataSource = new AjaxGridDataSource("AllForGrid", "Persons", new { WithOrganizations = true });
        }

        /// <summary>
        /// Must run before GetColumns, because it sets user, AvalaibleJobTitles and the attribute
        /// columns. Each call appends to attributeValueColumns, so calling it twice yields every
        /// attribute column twice.
        /// </summary>
        public async Task Initialize(ApiContext apiContext, ClaimsPrincipal user)
        {
            var jobTitles = (await apiContext.OrganizationPersons.GetDistinctJobTitlesAsync());
            // Each distinct job title is both value and text, so the job title filter works on the
            // title strings themselves.
            this.AvalaibleJobTitles = new SelectList(jobTitles.Select(x => new { value = x, text = x }), "value", "text");
            this.user = user;
            this.Maximize = true;

            // 2132 - additional attributes
            var attributeDefinitions = await apiContext.CachedAttributeDefinitions.GetAllAsync(Shared.Common.MHModule.Structures, Shared.Common.BusinessObjectType.Person);
            // Keeps only non-system attributes whose names consist solely of letters or digits:
            // "CostCode2" passes, while "Cost code" or "cost-code" is dropped. The name is the key
            // into PersonGridInlineVM.Values.
            var attributeValueTypes = attributeDefinitions.Where(c => c.SystemAttributeCode == null && c.Name.All(char.IsLetterOrDigit));
            foreach (var attr in attributeValueTypes)
            {
                GridDataColumn col = new GridAttributeValueColumn(attr);
                // The accessor reads the attribute's value from each row's Values by name;
                // GetValueOrDefault gives null when the row has no entry for it.
                col.SetValueAccessor<PersonGridInlineVM>(x => x.Values.GetValueOrDefault(attr.Name));

                // enum values should be loaded via foreign column
                if (attr.DictionaryDefinitionId.HasValue && (attr.DataType == AttributeDataType.DictionaryValue))
                {
                    // Runs only for dictionary-valued attributes that have a dictionary id. The
                    // dictionary values become an Id-to-Value select list, and the foreign column
                    // built from it replaces col, so the foreign column is the one added below.
                    var dict = await apiContext.CachedDictionaryDefinitions.GetAsync(attr.DictionaryDefinitionId.Value);
                    var dictVal = new SelectList(dict.Values, "Id", "Value");
                    col = new GridAttributeValueForeignColumn(attr, dictVal);
                }

                this.attributeValueColumns.Add(col);
            }
        }

        /// <summary>
        /// Filled by Initialize and yielded by GetColumns after the fixed columns, in attribute
        /// definition order.
        /// </summary>
        private List<GridDataColumn> attributeValueColumns = new();

        public List<DomainControllerVM> DataSources { get; set; }
        public SelectList AvalaibleLanguages { get; set; }

        public SelectList AvalaibleJobTitles { get; set; }

        /// <summary>
        /// An iterator, so nothing runs until it is enumerated. Each enumeration builds new fixed
        /// column objects but yields the same attribute column instances. The order is: fixed
        /// columns, then attribute columns, then the optional CRUD column.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDetailsColumn(nameof(PersonGridInlineVM.FullName), "Persons").MinWidth(200).Template("personFullNameTemplate");
            yield return new GridDataColumn(nameof(PersonGridInlineVM.FirstName));
            yield return new GridDataColumn(nameof(PersonGridInlineVM.LastName));
            yield return new GridDataColumn(nameof(PersonGridInlineVM.DisplayName)).Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.IdentificationNumber)).Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.NationalIdNumber)).Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.DomainControllerName)).Template("domainControllerIdTemplate");
            yield return new GridForeignColumn(nameof(PersonGridInlineVM.Language), AvalaibleLanguages);
            yield return new GridDataColumn(nameof(PersonGridInlineVM.PhotoFileResourceId)).Template("thumbnailTemplate").Hide().Sortable(false).Filterable(false);
            // Bound by literal name to Disabled but titled "Active"; the template renders the
            // flag.
            yield return new GridDataColumn("Disabled").Titled("Active").Template("PersonDisabledIconTemplate");
            yield return new GridDataColumn(nameof(PersonGridInlineVM.EmploymentEnd)).Template("DateTemplate").Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.EmploymentStart)).Template("DateTemplate").Hide();

            // The only column that adds Contains and DoesNotContain to its filter operators.
            yield return new GridDataColumn(nameof(PersonGridInlineVM.OrganizationsNamesFormatted)).Template("MultiValuesTemplate")
                .AddOperator(Kendo.Mvc.FilterOperator.Contains)
                .AddOperator(Kendo.Mvc.FilterOperator.DoesNotContain)
                .Hide();

            // Uses AvalaibleJobTitles, which stays null until Initialize has run.
            yield return new GridForeignColumn(nameof(PersonGridInlineVM.OrganizationsJobTitlesFormatted), AvalaibleJobTitles).Template("MultiValuesTemplate").Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.OrganizationsDepartmentsFormatted)).Template("MultiValuesTemplate").Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.OrganizationsLocationsFormatted)).Template("MultiValuesTemplate").Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.OrganizationsCompaniesFormatted)).Template("MultiValuesTemplate").Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.OrganizationsOrgStructureNamesFormatted)).Template("MultiValuesTemplate").Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.OrganizationsOrgStructureFullPathNamesFormatted)).Template("MultiValuesTemplate").Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.OrganizationsLocStructureNamesFormatted)).Template("MultiValuesTemplate").Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.OrganizationsLocStructureFullPathNamesFormatted)).Template("MultiValuesTemplate").Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.OrganizationsManagerNamesFormatted)).Template("MultiValuesTemplate").Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.OrganizationsCostCentersFormatted)).Template("MultiValuesTemplate").Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.DeputyManagersFormatted)).Template("MultiValuesTemplate").Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.UserLogins)).Template("PersonUserLoginTemplate").Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.IsAgent)).Hide().Template("ActiveCheckIconTemplate");
            yield return new GridDataColumn(nameof(PersonGridInlineVM.IsAgentServiceDesk)).Hide().Template("ActiveCheckIconTemplate");
            yield return new GridDataColumn(nameof(PersonGridInlineVM.IsAgentManagement)).Hide().Template("ActiveCheckIconTemplate");
            yield return new GridDataColumn(nameof(PersonGridInlineVM.BusinessApprover)).Hide().Template("ActiveCheckIconTemplate");
            yield return new GridDataColumn(nameof(PersonGridInlineVM.LastLoginDate)).Format(GridDataColumnFormat.ShortDateTime).Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.Notes)).Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.IsVIP)).Hide().Template("BitTemplate");
            yield return new GridDataColumn(nameof(PersonGridInlineVM.ContactStationaryPhoneFormatted)).Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.ContactMobilePhoneFormatted)).Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.ContactEmailAddressFormatted)).Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.ExternalKey)).Hide();
            yield return new GridDataColumn(nameof(PersonGridInlineVM.IsJiraUser)).Hide().Template("BitTemplate");
            // The literal name binds to ManagerGroups, the name UpdateColumnVisibility checks.
            yield return new GridDataColumn("ManagerGroups").Hide().Titled("Manager grup").Template("PersonManagerGroupTemplate");

            foreach(var col in this.attributeValueColumns)
                yield return col;

            // The CRUD column appears when the user holds any one of the add, edit or remove
            // person permissions.
            if (user.HasPermission(PermissionCode.PossibilityToAddPerson)
            || user.HasPermission(PermissionCode.PossibilityToEditPerson)
            || user.HasPermission(PermissionCode.PossibilityToRemovePerson))
                yield return new GridCrudColumn(GridCrudAction.All);
        }

        /// <summary>
        /// The base selection runs first, so UpdateColumnVisibility sees the selected view's id and
        /// its column visibility.
        /// </summary>
        public override void SelectViewDefinition(Guid? id)
        {
            base.SelectViewDefinition(id);
            this.UpdateColumnVisibility();
        }

        /// <summary>
        /// Adds a "with..." flag to the data source's route values for each visible column whose
        /// data must be requested. TryAdd leaves an existing key unchanged, so a flag stays once
        /// added even if its column is later hidden, and repeated calls add nothing new.
        /// </summary>
        public void UpdateColumnVisibility()
        {
            if (this.SelectedViewDefinitionId.HasValue)
                (this.DataSource as AjaxGridDataSource).RouteData.TryAdd("viewDefinitionId", this.SelectedViewDefinitionId);

            if (!this.IsColumnHidden(nameof(PersonGridInlineVM.DomainControllerName)))
                (this.DataSource as AjaxGridDataSource).RouteData.TryAdd("withDomainController", true);
            if (!this.IsColumnHidden(nameof(PersonGridInlineVM.OrganizationsNamesFormatted)))
                (this.DataSource as AjaxGridDataSource).RouteData.TryAdd("withOrganizations", true);
            if (!this.IsColumnHidden(nameof(PersonGridInlineVM.OrganizationsJobTitlesFormatted)))
                (this.DataSource as AjaxGridDataSource).RouteData.TryAdd("withJobTitles", true);
            if (!this.IsColumnHidden(nameof(PersonGridInlineVM.OrganizationsDepartmentsFormatted)))
                (this.DataSource as AjaxGridDataSource).RouteData.TryAdd("withDepartments", true);
            if (!this.IsColumnHidden(nameof(PersonGridInlineVM.OrganizationsLocationsFormatted)))
                (this.DataSource as AjaxGridDataSource).RouteData.TryAdd("withLocations", true);
            if (!this.IsColumnHidden(nameof(PersonGridInlineVM.OrganizationsCompaniesFormatted)))
                (this.DataSource as AjaxGridDataSource).RouteData.TryAdd("withCompanies", true);
            // Either structure column being visible is enough: showing only the full path column
            // still adds withOrgStructures, and location structures below work the same way.
            if (!this.IsColumnHidden(nameof(PersonGridInlineVM.OrganizationsOrgStructureNamesFormatted)) || !this.IsColumnHidden(nameof(PersonGridInlineVM.OrganizationsOrgStructureFullPathNamesFormatted)))
                (this.DataSource as AjaxGridDataSource).RouteData.TryAdd("withOrgStructures", true);
            if (!this.IsColumnHidden(nameof(PersonGridInlineVM.OrganizationsLocStructureNamesFormatted)) || !this.IsColumnHidden(nameof(PersonGridInlineVM.OrganizationsLocStructureFullPathNamesFormatted)))
                (this.DataSource as AjaxGridDataSource).RouteData.TryAdd("withLocStructures", true);
            if (!this.IsColumnHidden(nameof(PersonGridInlineVM.OrganizationsManagerNamesFormatted)))
                (this.DataSource as AjaxGridDataSource).RouteData.TryAdd("withManagers", true);
            if (!this.IsColumnHidden(nameof(PersonGridInlineVM.OrganizationsCostCentersFormatted)))
                (this.DataSource as AjaxGridDataSource).RouteData.TryAdd("withCostCenters", true);
            if (!this.IsColumnHidden(nameof(PersonGridInlineVM.DeputyManagersFormatted)))
                (this.DataSource as AjaxGridDataSource).RouteData.TryAdd("withDeputyManagers", true);
            // The literal matches the column name that GetColumns yields for manager groups.
            if (!this.IsColumnHidden("ManagerGroups"))
                (this.DataSource as AjaxGridDataSource).RouteData.TryAdd("withManagerGroups", true);
        }
    }
}
