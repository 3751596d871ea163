/*
 * Holds the three ids that the dialog posts to move an issue to another type and category.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    /// <summary>
    /// Dialog moving an issue to another type and category.
    /// </summary>
    public class ChangeIssueTypeVM : ModalContentVM
    {
        /// <summary>
        /// The id is nullable yet Required, so a missing id fails model validation instead of
        /// binding silently as Guid.Empty.
        /// </summary>
        [Required]
        public Guid? IssueId { get; set; }

        [Display(Name = "Issue type")]
        [Required(ErrorMessage = "Issue type is required!")]
        public Guid? IssueTypeId { get; set; }

        [Display(Name = "Issue category")]
        [Required(ErrorMessage = "Issue category is required!")]
        public Guid? IssueCategoryId { get; set; }
    }
}
