/*
 * Shows one person's contacts in a grid keyed "personContactsGrid", with name, e-mail, phone and
 * address columns plus update and delete actions.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.Contact
{
    public class PersonContactsGridVM : GridReportVM<ContactVM>
    {
        private readonly Guid personId;
        public PersonContactsGridVM(Guid personId) : base("personContactsGrid")
        {
            this.personId = personId;
        }

        /// <summary>
        /// Builds a new source on each read, passing the stored person id alongside "GetContacts"
        /// and "Contacts".
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("GetContacts", "Contacts", new { personId });

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("EmailAddress");
            yield return new GridDataColumn("PhoneNumbers");
            yield return new GridDataColumn("Address");
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
