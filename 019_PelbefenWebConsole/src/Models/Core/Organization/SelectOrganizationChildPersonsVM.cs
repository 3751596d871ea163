/*
 * Person list selection model for the "Organizations/SelectOrganizationChildPersonsView" partial,
 * adding an OrganizationId to the base selection.
 */
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.Console.Models.Core.Organization
{
    public class SelectOrganizationChildPersonsVM : SelectPersonListVM
    {
        public Guid OrganizationId { get; set; }

        public SelectOrganizationChildPersonsVM() : base("Organizations/SelectOrganizationChildPersonsView")
        {
        }
    }
}
