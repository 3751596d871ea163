/*
 * Holds one issue row of a global search result for display, built from a search DTO, with an
 * async step that replaces Number by its translated text.
 */
using Pelbefen.Utilities.Others;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

public class IssueGlobalSearchInlineVM : IIdentifiable<Guid>, ITranslatable
{
	public IssueGlobalSearchInlineVM()
	{
		
	}

	public IssueGlobalSearchInlineVM(IssueGlobalSearchInlineDto dto)
	{
		this.Id = dto.Id;
		this.Number = dto.Number;
		// A null subject is shown as a dash rather than left null.
		this.Subject = dto.Subject ?? "-";
		this.CreatedDate = dto.CreatedDate;

		this.StatusName = dto.IssueStatusName;
		this.StatusColor = dto.IssueStatusColor;
		this.StatusId = dto.IssueStatusId;
	}

	public Guid Id { get; set; }

	[Display(Name = "Number")]
	public string Number { get; set; }

	[Display(Name = "Subject")]
	public string Subject { get; set; }

	[Display(Name = "Created date")]
	public DateTime? CreatedDate { get; set; }

	[Display(Name = "Status")]
	public string StatusName { get; set; }
	public string StatusColor { get; set; }
	/// <summary>
	/// Shares the Status label with StatusName, while StatusColor carries no label.
	/// </summary>
	[Display(Name = "Status")]
	public Guid? StatusId { get; set; }




	public async Task Translate(TranslationService translationService)
	{
		// Only Number is translated; Subject and StatusName keep the DTO text.
		Number = await translationService.Translate(Number);
	}
}
