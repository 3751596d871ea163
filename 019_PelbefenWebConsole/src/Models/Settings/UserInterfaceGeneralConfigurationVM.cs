/*
 * Flat set of switches and optional colour strings that control issue, comment, article and
 * permission-form behaviour in the UI. No property has a validation attribute, so any combination
 * binds. The Display names are the form labels.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
	public class UserInterfaceGeneralConfigurationVM
	{
		[Display(Name = "Issue Category Description Is On")]
		public bool IssueCategoryDescriptionIsOn { get; set; }

		[Display(Name = "Issue impact anf urgency is visible")]
		public bool IssueImpactUrgencyIsVisible { get; set; }

		[Display(Name = "Issue destription tooltip is visible")]
		public bool IssueDescriptionTooltipIsVisible { get; set; }

		[Display(Name = "On issue grid row click go to details")]
		public bool IssueGridRowClickGoToDetails { get; set; }

		/// <summary>
		/// Free text with no format check, and null when left unset.
		/// </summary>
		[Display(Name = "Issue save button color")]
		public string? IssueSaveButtonColor { get; set; }

		[Display(Name = "Issue cancel button color")]
		public string? IssueCancelButtonColor { get; set; }

		[Display(Name = "Possibility to set issue status in comment")]
		public bool PossibilityToSetIssueStatusInComment { get; set; }

		[Display(Name = "Issue category text color")]
		public string? IssueCategoryTextColor { get; set; }

		[Display(Name = "Possibility to add comment to close issue")]
		public bool PossibilityToAddCommentToCloseIssue { get; set; }

		[Display(Name = "Possibility to add comment to close issue as internal entry")]
		public bool PossibilityToAddCommentToCloseIssueAsInternalEntry { get; set; }

		[Display(Name = "Show ticket comments expanded")]
		public bool ShowIssueCommentsExpanded { get; set; }

		[Display(Name = "Show ticket comments from sub-tickets")]
		public bool ShowIssueCommentsFromSubIssues { get; set; }

		/// <summary>
		/// Its label reads as an extension of the sub-ticket comment option above. This class does
		/// not link the two flags.
		/// </summary>
		[Display(Name = "Include the user portal as well")]
		public bool ShowIssueCommentsFromSubIssuesForUser { get; set; }

		[Display(Name = "Show articles in categories")]
		public bool ShowArticlesInCategories { get; set; }

		[Display(Name = "Possibility to select issue comment type")]
		public bool PossibilityToSelectIssueCommentType { get; set; }

		/// <summary>
		/// This flag and the next two apply to the issue permission forms for revoking, updating
		/// and granting access, one form each.
		/// </summary>
		[Display(Name = "Auto-select all permissions when revoking access")]
		public bool AutoCompletePermissionsForReporterInIssueRevokingPermissionsFormEnabled { get; set; }

		[Display(Name = "Show only assigned permissions when updating access")]
		public bool ShowOnlyOwnedPermissionsInIssueUpdatingPermissionsFormEnabled { get; set; }

		[Display(Name = "Show only not assigned permissions when granting access")]
		public bool ShowOnlyNotOwnedPermissionsInIssueGrantingPermissionsFormEnabled { get; set; }

		[Display(Name = "Allow assigning only one assignee")]
		public bool AllowAssigningOnlyOneAssignee { get; set; }
	}
}
