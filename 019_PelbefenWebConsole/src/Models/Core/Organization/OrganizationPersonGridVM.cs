/*
 * Person grid keyed "GridOrganizationPersons" for one organization; it fills itself, scrolls
 * inside a tab strip and loads rows via Ajax from Persons/AllForGrid with includeChild true and
 * the organization id.
 */
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.Console.Models.Core.Organization
{
    public class OrganizationPersonGridVM : PersonGridVM
    {
        public OrganizationPersonGridVM(Guid? organizationId) : base("GridOrganizationPersons")
        {
            this.AutoFill = true;
            this.EnableScrollInTabStrip = true;
            this.DataSource = new AjaxGridDataSource(readAction: "AllForGrid", readController: "Persons", new { includeChild = true, organizationId }, readData: "");
        }
    }
}
