/*
 * Grid row model for a checklist item template, copied field by field from its DTO. The plain-text
 * title and description arrive already computed on the DTO and are stored as they are, not derived
 * from the HTML fields here.
 */
using Pelbefen.Utilities.Others;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.IssueChecklistItemTemplate
{
    public class IssueChecklistItemTemplateVM
    {
        public Guid Id { get; set; }

        [Display(Name = "Title")]
        public string Title { get; set; }

		/// <summary>
		/// It has the same display name as Title, so either column shows the same header.
		/// </summary>
		[Display(Name = "Title")]
		public string TitlePlainText { get; set; }

		
		[Display(Name = "Description")]
        public string Description { get; set; }

		/// <summary>
		/// It shares the "Description" display name with Description in the same way.
		/// </summary>
		[Display(Name = "Description")]
		public string DescriptionPlainText { get; set; }

		[Display(Name = "Background color")]
		public string BackgroundColor { get; set; }


		[Display(Name = "Foreground color")]
		public string ForegroundColor { get; set; }

		public IssueChecklistItemTemplateVM()
        {
        }

        public IssueChecklistItemTemplateVM(IssueChecklistItemTemplateDto template)
        {
            Id = template.Id;
            Title = template.Title;
            TitlePlainText = template.TitlePlainText;
			Description = template.Description;
            DescriptionPlainText = template.DescriptionPlainText;
            BackgroundColor = template.BackgroundColor;
            ForegroundColor = template.ForegroundColor;

        }
    }
}
