/*
 * Modal form for choosing one person. PersonId is nullable, so an empty selection binds as null
 * and fails Required.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class SelectPersonVM : ModalContentVM
    {
        [Display(Name = "Person")]
        [Required(ErrorMessage = "Person is required!")]
        public Guid? PersonId { get; set; }

        public SelectPersonVM(string contentPartialViewName) : base(contentPartialViewName)
        {
        }
    }
}
