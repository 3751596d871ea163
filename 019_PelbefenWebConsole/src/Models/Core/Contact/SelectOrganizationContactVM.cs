/*
 * Contact picker tied to an organization id, using the Contacts/SelectOrganizationContactView
 * partial.
 */
namespace Pelbefen.Web.Console.Models.Core.Contact
{
    public class SelectOrganizationContactVM : SelectContactVM
    {
        public SelectOrganizationContactVM() : base("Contacts/SelectOrganizationContactView")
        {
        }

        public Guid OrganizationId { get; set; }
    }
}
