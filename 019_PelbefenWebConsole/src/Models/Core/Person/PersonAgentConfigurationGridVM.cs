/*
 * Person grid for agent settings. It replaces the base columns with four: a linked full name, the
 * agent flag as a check icon, the contact email, and an update-only action.
 */
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class PersonAgentConfigurationGridVM : PersonGridVM
    {
        public PersonAgentConfigurationGridVM(string gridName, Guid? organizationId = null) : base(gridName, organizationId)
        {
        }

        /// <summary>
        /// The base GetColumns is not called, so columns defined there do not appear in this grid.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDetailsColumn("FullName", "Persons", null).MinWidth(200).Template("personFullNameTemplate");
            yield return new GridDataColumn(nameof(PersonGridInlineVM.IsAgent)).Template("ActiveCheckIconTemplate");
            yield return new GridDataColumn(nameof(PersonGridInlineVM.ContactEmailAddressFormatted));
            yield return new GridCrudColumn(GridCrudAction.Update);
        }
    }
}
