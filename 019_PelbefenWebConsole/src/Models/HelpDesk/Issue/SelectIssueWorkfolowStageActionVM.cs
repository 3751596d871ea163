/*
 * Holds the workflow stage actions picked for an issue, optionally with persons and user groups.
 * Required rejects a null ActionIds but not an empty list, and AllActionInStage is a separate flag
 * that does not relax that check.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
	public class SelectIssueWorkfolowStageActionVM : ModalContentVM
	{
		public Guid? IssueId { get; set; }

		public Guid? WorkflowId { get; set; }

		public Guid? StageId { get; set; }

		[Display(Name = "Actions")]
		[Required(ErrorMessage = "Action is required.")]
		public List<Guid> ActionIds { get; set; }

		[Display(Name = "All actions in the stage")]
		public bool AllActionInStage { get; set; }

		[Display(Name = "Persons")]
		public List<Guid> PersonIds { get; set; }

		[Display(Name = "User groups")]
		public List<Guid> UserGroupIds { get; set; }

		public SelectIssueWorkfolowStageActionVM() : base("Issues/SelectIssueWorkflowStageActionView")
		{

		}
	}
}
