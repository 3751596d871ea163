/*
 * Edit model for an issue relation context in its modal view, made up of a numeric relation type
 * and a required name.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueRelationContext
{
    public class IssueRelationContextVM : ModalContentVM
    {

        public Guid? Id { get; set; }

        public int RelationType { get; set; }

        /// <summary>
        /// Validation rejects an empty name and any name longer than 255 characters.
        /// </summary>
        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        [MaxLength(255, ErrorMessage = "Name shouldn't have more than 255 characters!")]
        public string? Name { get; set; }

        public IssueRelationContextVM() : base("IssueRelationContexts/EditableIssueRelationContextView")
        {
        }
    }
}
