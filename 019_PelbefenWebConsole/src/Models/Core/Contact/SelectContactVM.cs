/*
 * Base modal model for choosing a contact from ContactList, with the chosen id required for
 * validation; subclasses pass their own partial view name to the base.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.DTO.Core.Contact;

namespace Pelbefen.Web.Console.Models.Core.Contact
{
    public class SelectContactVM : ModalContentVM
    {
        /// <summary>
        /// Passes no view name to the base.
        /// </summary>
        public SelectContactVM() { }
        public SelectContactVM(string contentPartialViewName) : base(contentPartialViewName)
        {
        }

        public List<ContactVM> ContactList { get; set; }

        [Display(Name = "Contact")]
        [Required(ErrorMessage = "Contact is required!")]
        public Guid? ContactId { get; set; }

        public ContactVM ContactTemplate { get; set; }
    }
}
