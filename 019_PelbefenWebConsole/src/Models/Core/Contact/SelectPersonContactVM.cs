/*
 * Contact picker tied to a person id, using the Contacts/SelectPersonContactView partial.
 */
namespace Pelbefen.Web.Console.Models.Core.Contact
{
    public class SelectPersonContactVM : SelectContactVM
    {
        public SelectPersonContactVM() : base("Contacts/SelectPersonContactView")
        {
        }

        public Guid PersonId { get; set; }
    }
}
