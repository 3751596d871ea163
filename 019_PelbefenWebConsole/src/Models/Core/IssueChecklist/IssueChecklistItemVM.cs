/*
 * View model for one checklist item on an issue, copied from an IssueChecklistItemDto. It adds
 * plain-text versions of the title and description, and an HTML tooltip built from the
 * description, the completing person and the completion date.
 */
using Pelbefen.Utilities.Others;
using Pelbefen.Web.DTO.Core.IssueChecklistItem;
using Pelbefen.Web.Console.Models.Core.Person;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.Console.Models.Core.IssueChecklist
{
	public class IssueChecklistItemVM
    {
        public Guid Id { get; set; }

        [Display(Name = "Title")]
        public string Title { get; set; }
		/// <summary>
		/// A null Title gives an empty string; otherwise the HTML is converted to plain text, line
		/// breaks are removed and the result is trimmed, so it fits on one grid line.
		/// </summary>
		public string TitlePlainText => Title == null ? "" : HtmlHelper.ConvertToPlainText(Title).Replace(Environment.NewLine, "").Trim();
		public string DescriptionPlainText => Description == null ? "" : HtmlHelper.ConvertToPlainText(Description).Replace(Environment.NewLine, "").Trim();

		[Display(Name = "Created date")]
		public DateTime CreatedDate { get; set; }

		[Display(Name = "Completed date")]
		public DateTime? CompletedDate { get; set; }

		public int? OrderIndex { get; set; }

		public PersonVM CompletedBy { get; set; }
		public string BackgroundColor { get; set; }
		public string ForegroundColor { get; set; }

		[Display(Name = "Description")]
		public string Description { get; set; } = "";

		/// <summary>
		/// The tooltip is left out of JSON output and rebuilt on every read.
		/// </summary>
		[JsonIgnore]
		public string ToolTip
		{
			get
			{
				// Only the parts that exist are collected: e.g. a description with a completion
				// date but no CompletedBy yields "description<br/>date", and with none of them the
				// result is an empty string.
				List<string> details = new List<string>();
				if (!string.IsNullOrWhiteSpace(Description))
					details.Add(Description);
				if (CompletedBy != null)
					details.Add($"<a href='/Persons/Details?id={CompletedBy.Id}'>{CompletedBy.FullName}</a>");
				if (CompletedDate.HasValue)
					details.Add(CompletedDate.Value.ToString());
				return string.Join("<br/>", details);
			}
		}
		/// <summary>
		/// OrderIndex and CompletedBy are not copied here, so they stay null unless set later, and
		/// the tooltip shows no person link until CompletedBy is set.
		/// </summary>
		public IssueChecklistItemVM(IssueChecklistItemDto task)
        {
            this.Id = task.Id;
            this.Title = task.Title;
            this.Description = task.Description;
            this.CreatedDate = task.CreatedDate;
            this.CompletedDate = task.CompletedDate;
            this.BackgroundColor = task.BackgroundColor;
            this.ForegroundColor = task.ForegroundColor;
        }
	}
}
