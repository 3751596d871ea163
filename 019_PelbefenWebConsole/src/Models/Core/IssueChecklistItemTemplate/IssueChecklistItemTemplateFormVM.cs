/*
 * Modal form model for creating or editing a checklist item template. Both constructors use the
 * same view, and the DTO constructor copies the id, title, description and colours.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate;
using System.ComponentModel.DataAnnotations;
using System;

namespace Pelbefen.Web.Console.Models.Core.IssueChecklistItemTemplate
{
    public class IssueChecklistItemTemplateFormVM : ModalContentVM
    {
        public Guid? Id { get; set; }

        /// <summary>
        /// Required makes model validation fail with this message when Title is null or empty.
        /// </summary>
        [Display(Name = "Title")]
        [Required(ErrorMessage = "Title is required!")]
        public string Title { get; set; }


		[Display(Name = "Description")]
        public string Description { get; set; }


		[Display(Name = "Background color")]
		public string BackgroundColor { get; set; }


		[Display(Name = "Foreground color")]
		public string ForegroundColor { get; set; }

        /// <summary>
        /// Neither constructor sets IssueId, so it is null unless model binding or the caller fills
        /// it.
        /// </summary>
        public Guid? IssueId { get; set; }

		public IssueChecklistItemTemplateFormVM() : base("IssueChecklistItemTemplates/EditableIssueChecklistItemTemplate")
        {
		}

		public IssueChecklistItemTemplateFormVM(IssueChecklistItemTemplateDto template)
			: base("IssueChecklistItemTemplates/EditableIssueChecklistItemTemplate")
        {
            Id = template.Id;
            Title = template.Title;
			Description = template.Description;
			BackgroundColor = template.BackgroundColor;
			ForegroundColor = template.ForegroundColor;
		}
    }
}
