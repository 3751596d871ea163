/*
 * Modal content for picking one contact to edit from a list of contact ids. Validation fails with
 * "Contact is required!" while SelectedContactId is null.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Contact
{
    public class SelectContactForEditVM : ModalContentVM
    {
        public SelectContactForEditVM() : base("Contacts/SelectContactForEditView") { }
        public SelectContactForEditVM(List<Guid> contactsIds) : base("Contacts/SelectContactForEditView")
        {
            ContactsIds = contactsIds;
        }

        [Display(Name = "Contact")]
        [Required(ErrorMessage = "Contact is required!")]
        public Guid? SelectedContactId { get; set; }

        public List<Guid> ContactsIds { get; set; }
    }
}
