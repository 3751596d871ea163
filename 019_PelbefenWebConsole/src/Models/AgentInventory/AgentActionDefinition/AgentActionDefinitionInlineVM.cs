/*
 * Holds one row of the action definition grid and the fields of its inline edit form. Data
 * annotations supply the labels and the limits: Name is required and at most 255 characters, and
 * Description is at most 1024.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition
{
    public class AgentActionDefinitionInlineVM
    {
        public Guid Id { get; set; }
        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        [MaxLength(255, ErrorMessage = "Name shouldn't have more than 255 characters!")]
        public string? Name { get; set; }
        [Display(Name = "Description")]
        [MaxLength(1024, ErrorMessage = "Description shouldn't have more than 1024 characters!")]
        public string? Description { get; set; }
        [Display(Name = "Action type")]
        public int ActionCode { get; set; }
        /// <summary>
        /// Has no label and no validation. It is the one free-text field left outside the grid's
        /// column set.
        /// </summary>
        public string? Parameters { get; set; }
        [Display(Name = "Created by")]
        public string? CreatedBy { get; set; }
        /// <summary>
        /// Each audit side pairs a display name with a nullable user id. No validation applies, and
        /// the grid hides these columns by default.
        /// </summary>
        public Guid? CreatedByUserId { get; set; }
        [Display(Name = "Created date")]
        public DateTime CreatedDate { get; set; }
        [Display(Name = "Updated by")]
        public string? UpdatedBy { get; set; }
        public Guid? UpdatedByUserId { get; set; }
        [Display(Name = "Updated date")]
        public DateTime UpdatedDate { get; set; }
    }
}
