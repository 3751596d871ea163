/*
 * Holds the choice of a configuration item to link to the parent issue; the CI type is optional,
 * while a null ConfigurationItemId fails the Required check, and RelationContextId may stay null.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class SelectIssueChildConfigurationItemVM : ModalContentVM
    {
        [Display(Name = "CI type")]
        public Guid? CITypeId { get; set; }

        [Display(Name = "Configuration item")]
        [Required(ErrorMessage = "Configuration item is required!")]
        public Guid? ConfigurationItemId { get; set; }

        public Guid ParentIssueId { get; set; }

        public Guid? RelationContextId { get; set; }

        public SelectIssueChildConfigurationItemVM() : base("Issues/SelectIssueChildConfigurationItemView")
        {

        }
    }
}
