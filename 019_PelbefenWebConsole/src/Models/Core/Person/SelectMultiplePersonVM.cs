/*
 * Modal form for choosing several persons. It carries the candidate PersonVM list and the selected
 * ids, and the caller supplies the partial view name.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Http.HttpResults;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class SelectMultiplePersonVM : ModalContentVM
    {
        public List<PersonVM> PersonList { get; set; }
        [Display(Name = "Persons")]
        [Required(ErrorMessage = "Select at least one!")]
        public List<Guid> PersonIds { get; set; }

        public SelectMultiplePersonVM
            (string contentPartialViewName) : base(contentPartialViewName)
        {
        }
    }
}
