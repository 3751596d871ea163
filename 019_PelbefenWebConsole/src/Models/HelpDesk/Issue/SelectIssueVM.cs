/*
 * Holds one required issue id; each caller passes the view path to the base, and there is no
 * parameterless constructor.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class SelectIssueVM : ModalContentVM
    {
        [Display(Name = "Issue")]
        [Required(ErrorMessage = "Issue is required!")]
        public Guid? IssueId { get; set; }        

        public SelectIssueVM(string contentPartialViewName) : base(contentPartialViewName)
        {

        }
    }
}
