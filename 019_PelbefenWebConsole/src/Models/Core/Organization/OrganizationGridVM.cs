/*
 * Builds the column and data-source setup for the organization grid. Initialize must run before
 * GetColumns is enumerated, because it stores the user, the organization type list and the
 * attribute definitions that GetColumns reads. GetColumns yields the fixed columns, then one
 * column per custom attribute, then a row-action column whose actions depend on the user's
 * permissions. SelectViewDefinition adds route values to the Ajax data source so that costly
 * related data is requested only when the selected view shows the columns that need it.
 */
namespace Pelbefen.Web.Console.Models.Core.Organization
{
    using System.Security.Claims;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Models.Common;
    using Pelbefen.Web.Console.Models.HelpDesk.Issue;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
    using Pelbefen.Web.ApiClient;
    using Pelbefen.Web.DTO.Core.OrganizationType;
    using Pelbefen.Web.DTO.Core.OrganizationType.Queries;
    using Pelbefen.Shared;
    using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
    using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
    using Pelbefen.Web.DTO.Settings.Dictionary;

    public class OrganizationGridVM : GridReportVM<OrganizationGridInlineVM>
    {
        /// <summary>
        /// Filled by Initialize, and yielded by GetColumns after the fixed columns.
        /// </summary>
        private List<GridDataColumn> attributeValueColumns = [];
        /// <summary>
        /// Attribute definitions of the default organization form. They supply both the custom
        /// columns and the titles of the fixed system-attribute columns.
        /// </summary>
        private List<AttributeDefinitionDto> attributes = [];
        /// <summary>
        /// Captured by Initialize for the permission checks in GetColumns; it is unset until
        /// Initialize runs.
        /// </summary>
        private ClaimsPrincipal user;

        public OrganizationGridVM(string key) : base(key)
        {
        }

        public OrganizationGridVM() : base("GridOrganizations")
        {
        }

        public SelectList AvalaibleTypes { get; set; }

        /// <summary>
        /// Loads rows from the AllForGrid action of Organizations with distinct=true;
        /// SelectViewDefinition appends further route values.
        /// </summary>
        public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("AllForGrid", "Organizations", new { distinct = true }, "");

        public async Task Initialize(ApiContext apiContext, ClaimsPrincipal user)
        {
            this.user = user;
            this.Maximize = true;

            // The type list feeds the OrganizationTypeId foreign column, mapping each Id to its
            // Name.
            var types = await apiContext.OrganizationTypes.GetAllAsync();
            AvalaibleTypes = new SelectList(types, nameof(OrganizationTypeDto.Id), nameof(OrganizationTypeDto.Name));

            // Fetch attributes
            var attributeDefinitions = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Organization);
            // Keeps only the attribute part of each form attribute; the GroupBy below then keeps
            // the first definition for each name.
            attributes = attributeDefinitions.Select(c => c.Attribute).ToList();

            // Prepare the distinct attribute list
            var distinctAttributes = attributes
                .GroupBy(c => c.Name)
                .Select(g => g.First())
                .ToList();

            // Only attributes whose name is all letters or digits and that have no system code get
            // a column. For example, "Region2" qualifies and "Cost center" does not. System
            // attributes are already covered by the fixed columns.
            foreach (var attr in distinctAttributes.Where(c => c.Name.All(char.IsLetterOrDigit) && !c.SystemAttributeCode.HasValue))
            {
                // The default column reads the row's Values dictionary by the attribute's name.
                var column = (GridDataColumn) new GridAttributeValueColumn(attr);
                column.SetValueAccessor<OrganizationGridInlineVM>(x => x.Values.GetValueOrDefault(attr.Name));
                // A dictionary-typed attribute with a dictionary id is replaced by a foreign
                // column whose select list maps each dictionary value Id to its Value text. Both
                // conditions must hold.
                if (attr.DictionaryDefinitionId.HasValue && attr.DataType == AttributeDataType.DictionaryValue)
                {
                    // Makes one cached dictionary lookup for each qualifying dictionary attribute.
                    var dataOption = await apiContext.CachedDictionaryDefinitions.GetAsync(attr.DictionaryDefinitionId.Value);
                    var dictionaryList = new SelectList(dataOption.Values, nameof(Pelbefen.Web.DTO.Settings.Dictionary.DictionaryValueDto.Id), nameof(Pelbefen.Web.DTO.Settings.Dictionary.DictionaryValueDto.Value));
                    column = new GridAttributeValueForeignColumn(attr, dictionaryList);
                }
                this.attributeValueColumns.Add(column);
            }
        }

        /// <summary>
        /// Because this is an iterator, the state from Initialize is read when the caller
        /// enumerates the columns, not when it calls the method. A system column's title is the
        /// translated label of the matching attribute, or null when the default form has no such
        /// attribute.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            // The Name column links to the organization details page under the Organizations
            // controller and is at least 400 wide.
            yield return new GridDetailsColumn(nameof(OrganizationGridInlineVM.Name), ControllerTraits<Pelbefen.Web.Console.Controllers.OrganizationsController>.ControllerName)
                .MinWidth(400)
                .Template("organizationNameTemplate");
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.NIP))
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.OrganizationNIP)?.LabelTranslated);
            // KRS and REGON are hidden by default.
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.KRS))
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.OrganizationKRS)?.LabelTranslated)
                .Hide();
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.REGON))
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.OrganizationREGON)?.LabelTranslated)
                .Hide();
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.NationalIdNumber))
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.OrganizationNationalIdNumber)?.LabelTranslated);
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.AddressCity))
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.OrganizationAddressCity)?.LabelTranslated);
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.AddressStreet))
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.OrganizationAddressStreet)?.LabelTranslated);
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.AddressZipCode))
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.OrganizationAddressZipCode)?.LabelTranslated);
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.Disabled))
                .Titled("Active")
                .Template("OrganizationDisabledIconTemplate");
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.Description)).Template("MultiLineTextTemplate");
            // Shows the type name through AvalaibleTypes instead of the raw Guid.
            yield return new GridForeignColumn(nameof(OrganizationGridInlineVM.OrganizationTypeId), AvalaibleTypes).Hide();
            // Whether this column is visible decides if SelectViewDefinition asks for cost
            // centers.
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.CostCentersFormatted)).Sortable(false).Hide();
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.Code))
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.OrganizationCode)?.LabelTranslated).Hide();
            yield return new GridDataColumn("Address").Hide();
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.LogoId)).Template("thumbnailTemplate").Sortable(false).Filterable(false).Hide();
            // The multi-line template renders the newline-joined contact strings as one line per
            // contact.
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.ContactsName)).Sortable(false).Hide().Template("MultiLineTextTemplate");
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.ContactsEmail)).Sortable(false).Hide().Template("MultiLineTextTemplate");
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.ContactsPhone)).Sortable(false).Hide().Template("MultiLineTextTemplate");
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.ContactsAddress)).Sortable(false).Hide().Template("MultiLineTextTemplate");
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.SLAContractsFormatter)).Sortable(false).Hide().Template("MultiLineTextTemplate");
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.MemberEmailMask)).Hide();
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.OrganizationContractBillingRate)).Sortable(false).Hide();
            yield return new GridDataColumn(nameof(OrganizationGridInlineVM.ExternalKey)).Hide();
            // Custom attribute columns appear in the order of the first occurrence of each name in
            // the form definition.
            foreach (var col in this.attributeValueColumns)
            {
                yield return col;
            }
            // Starts with no actions, and each permission held adds one action. A user with none
            // of these permissions still gets the column, but it has no actions.
            var crudActions = new GridCrudColumn(GridCrudAction.None);
            if (this.user.HasPermission(PermissionCode.PossibilityToEditOrganization))
            {
                crudActions.AddAction(new GridUpdateAction());
            }

            if (this.user.HasPermission(PermissionCode.PossibilityToRemoveOrganization))
            {
                crudActions.AddAction(new GridDeleteAction());
            }

            if (this.user.HasPermission(PermissionCode.AccessToPreviewOrganizationList))
            {
                crudActions.AddAction(new GridReadAction());
            }

            if (this.user.HasPermission(PermissionCode.AccessToPreviewOrganizationStructures))
            {
                // Links to the Structures action with the organizational structure icon.
                crudActions.AddAction(new GridAction(nameof(Pelbefen.Web.Console.Controllers.OrganizationsController.Structures), "Structures", $"far {PelbefenIcon.UserManagement.OrganizationalStructure}"));
            }

            yield return crudActions;
        }

        /// <summary>
        /// The base selection runs first; the checks below then add route values from the current
        /// column visibility. TryAdd leaves a key that is already present untouched, and no flag is
        /// ever removed here.
        /// </summary>
        public override void SelectViewDefinition(Guid? id)
        {
            base.SelectViewDefinition(id);
            // The view definition id is sent only when one is selected.
            if (id.HasValue)
            {
                ((AjaxGridDataSource) this.DataSource).RouteData.TryAdd("viewDefinitionId", id);
            }


            // Cost centers are requested only when their column is visible.
            if (!IsColumnHidden(nameof(OrganizationGridInlineVM.CostCentersFormatted)))
            {
                ((AjaxGridDataSource) this.DataSource).RouteData.TryAdd("includeCostCenters", true);
            }


            // Any one visible contact column is enough; for example, showing only ContactsPhone
            // still requests all contacts, because the four strings come from the same list.
            if (!IsColumnHidden(nameof(OrganizationGridInlineVM.ContactsName)) || !IsColumnHidden(nameof(OrganizationGridInlineVM.ContactsEmail)) || !IsColumnHidden(nameof(OrganizationGridInlineVM.ContactsPhone))
                || !IsColumnHidden(nameof(OrganizationGridInlineVM.ContactsAddress)))
            {
                ((AjaxGridDataSource) this.DataSource).RouteData.TryAdd("includeContacts", true);
            }


            // SLA contracts are requested only when their column is visible.
            if (!IsColumnHidden(nameof(OrganizationGridInlineVM.SLAContractsFormatter)))
            {
                ((AjaxGridDataSource) this.DataSource).RouteData.TryAdd("includeSLAContracts", true);
            }


            // Billing rates are requested only when their column is visible.
            if (!IsColumnHidden(nameof(OrganizationGridInlineVM.OrganizationContractBillingRate)))
                ((AjaxGridDataSource)this.DataSource).RouteData.TryAdd("includeOrganizationContractBillingRates", true);
        }
    }
}
