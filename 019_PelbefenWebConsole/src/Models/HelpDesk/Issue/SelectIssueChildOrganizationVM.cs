/*
 * Holds the organizations chosen for the parent issue. Required fails only when OrganizationIds is
 * null; an empty list passes, since the attribute checks a list only for null.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
	public class SelectIssueChildOrganizationVM : ModalContentVM
	{
		public Guid ParentIssueId { get; set; }

		public Guid? OrganizationTypeCode { get; set; }

		public Guid? RelationContextId { get; set; }

		[Display(Name = "Organizations")]
		[Required(ErrorMessage = "No organization has been selected!")]
		public List<Guid> OrganizationIds { get; set; }

		public SelectIssueChildOrganizationVM() : base("Issues/SelectIssueChildOrganizationView")
		{

		}
	}
}
