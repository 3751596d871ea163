/*
 * Assign-observer modal model for an issue. It takes either an optional person id or an email
 * address.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class AssignObserverVM : ModalContentVM
    {
        public Guid IssueId { get; set; }

        [Display(Name = "Person")]
        public Guid? PersonId { get; set; }

        [Display(Name = "Email address")]
        public string EmailAddress { get; set; }

        public AssignObserverVM() : base("Issues/AssignObserverView") { }
    }
}
