/*
 * Configures the contacts report grid. Rows of ContactVM are loaded over Ajax, the fixed contact
 * columns take their titles from the system attribute definitions, and custom attributes become
 * extra value columns. The attribute-taking constructors store the definitions and precompute
 * those extra columns. GetColumns then yields them after the fixed columns and before the trailing
 * update/delete column. SelectViewDefinition runs after a view is chosen and requests organization
 * links only when that column is visible.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.Core.Contact
{
    public class ContactsGridVM : GridReportVM<ContactVM>
    {
        /// <summary>
        /// Points the grid at the All action of Contacts and always sends
        /// withCustomAttributes=true. SelectViewDefinition may add further route values to this
        /// same instance.
        /// </summary>
        public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("All", "Contacts", new { withCustomAttributes = true }, "");
        /// <summary>
        /// Filled once by the attribute constructor and yielded unchanged on every GetColumns call.
        /// </summary>
        private List<GridDataColumn> attributeValueColumns = new();
        /// <summary>
        /// Title lookups search this list. When the parameterless constructor is used it stays
        /// empty, so every lookup yields null.
        /// </summary>
        private List<AttributeDefinitionDto> attributes = new();
        /// <summary>
        /// Passes the grid key GridContacts to the base and turns on AutoFill. The other
        /// constructors chain here, so every instance gets both settings.
        /// </summary>
        public ContactsGridVM() : base("GridContacts")
        {
            this.AutoFill = true;
        }

        public ContactsGridVM(string key, List<AttributeDefinitionDto> attributes) : this(attributes)
        {
        }
        /// <summary>
        /// Grouping by Name keeps only the first definition for each name, so duplicate names
        /// produce a single column.
        /// </summary>
        public ContactsGridVM(List<AttributeDefinitionDto> attributes
           ) : this()
        {
            this.Maximize = true;
            this.attributes = attributes;

            // Add columns for attributes
            var uniqueAttributeValues = attributes.GroupBy(c => c.Name).Select(g => g.First()).ToList();
            // Only system-free attributes whose names are made of letters and digits pass. A name
            // such as "Color2" passes, while "Serial No" or "cost_center" is skipped. An empty
            // name passes, because All is true for an empty sequence.
            foreach (var item in uniqueAttributeValues.Where(c => c.Name.All(char.IsLetterOrDigit) && // Skip those with special characters
                                             c.SystemAttributeCode == null))
            {
                // Add columns for each attribute
                var avColumn = new GridAttributeValueColumn(item, "", "");
                // Appends ".Value" to whatever name the column was given at construction.
                avColumn.Name = avColumn.Name + ".Value";
                attributeValueColumns.Add(avColumn);
            }
        }

        /// <summary>
        /// The order of yields is the column order: fixed columns first, then custom attribute
        /// columns, then the CRUD column. Each title is the LabelTranslated of the first definition
        /// carrying the matching system code. Without a match the title is null.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name")
               .MinWidth(200)
               .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.ContactName)?.LabelTranslated)
               .Template("contactNameTemplate");
            yield return new GridDataColumn("EmailAddress")
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.ContactEmailAddress)?.LabelTranslated);
            yield return new GridDataColumn("ProxyEmailAddresses").Hide();
            yield return new GridDataColumn("MobilePhone")
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.ContactMobilePhone)?.LabelTranslated) ;
            yield return new GridDataColumn("StationaryPhone")
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.ContactStationaryPhone)?.LabelTranslated);
            yield return new GridDataColumn("AddressCity")
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.ContactAddressCity)?.LabelTranslated);
            yield return new GridDataColumn("AddressStreet")
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.ContactAddressStreet)?.LabelTranslated);
            yield return new GridDataColumn("AddressZipCode")
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.ContactAddressZipCode)?.LabelTranslated);
            yield return new GridDataColumn("Description")
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.ContactDescription)?.LabelTranslated);
           // Takes no title from the attribute definitions, and it can be filtered and sorted on
           // its formatted text.
           yield return  new GridDataColumn("OrganizationsFormatted").Template("contactOrganizationsTemplate").Filterable(true).Sortable(true);
            yield return new GridDataColumn("FaxNumber")
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.ContactFaxNumber)?.LabelTranslated)
                .Hide();
            yield return new GridDataColumn("WWWAddress")
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.ContactWWWAddress)?.LabelTranslated)
                .Hide();
            yield return new GridDataColumn("ExternalKey")
                .Titled(attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.ContactExternalKey)?.LabelTranslated)
                .Hide();
            // Custom attribute columns follow the fixed ones, in the order the constructor built
            // them.
            foreach (var item in attributeValueColumns)
            {
                yield return item;
            }
            // Always the last column, offering update and delete.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }

        /// <summary>
        /// The base applies the chosen view first, so the hidden state checked here reflects that
        /// view. DataSource must still be an AjaxGridDataSource, or the cast throws. TryAdd leaves
        /// an existing includeOrganizations entry as it is.
        /// </summary>
        public override void SelectViewDefinition(Guid? id)
        {
            base.SelectViewDefinition(id);
            // Special case: request off organization connections only when that non-hidden column selected
            if (!IsColumnHidden("OrganizationsFormatted"))
            {
                ((AjaxGridDataSource)DataSource).RouteData.TryAdd("includeOrganizations", true);
            }
        }
    }
}
