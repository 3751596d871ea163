/*
 * Modal form whose only field is the list of chosen person ids, which must not be null. The caller
 * supplies the partial view name.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class SelectPersonListVM : ModalContentVM
    {
        [Display(Name = "Persons")]
        [Required(ErrorMessage = "No person has been selected!")]
        public List<Guid> PersonIds { get; set; }

        public SelectPersonListVM(string contentPartialViewName) : base(contentPartialViewName)
        {
        }
    }
}
