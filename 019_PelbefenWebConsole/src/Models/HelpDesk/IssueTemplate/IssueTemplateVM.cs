/*
 * Edit model for an issue template in its modal view. It holds a required name and issue type, an
 * optional description, and an optional source issue with its view model.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueTemplate
{
    public class IssueTemplateVM : ModalContentVM
    {
        public Guid Id { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public string? Name { get; set; }

        [Display(Name = "Description")]
        public string? Description { get; set; }

        public Guid? IssueId { get; set; }

        /// <summary>
        /// Only null fails this check, because the property is a nullable Guid.
        /// </summary>
        [Display(Name = "Issue type")]
        [Required(ErrorMessage = "Issue type is required!")]
        public Guid? IssueTypeId { get; set; }
        public Guid? IssueTypeCode { get; set; }

        public Issue.IssueVM? Issue { get; set; }

        public IssueTemplateVM() : base("IssueTemplates/EditableIssueTemplateView")
        {
        }
    }
}
