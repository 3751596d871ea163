/*
 * Holds several person ids for the parent issue; PersonIds has no Required attribute, so a null or
 * empty list passes validation.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class SelectIssueChildPersonsVM : ModalContentVM
    {
        public Guid ParentIssueId { get; set; }

        public Guid? RelationContextId { get; set; }

        [Display(Name = "Persons")]
        public List<Guid> PersonIds { get; set; }

        public SelectIssueChildPersonsVM() : base("Issues/SelectIssueChildPersonsView")
        {

        }
    }
}
