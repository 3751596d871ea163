/*
 * Extends the person picker for an issue; AddAnotherAssigneePerson is a flag posted back with the
 * choice, false unless set.
 */
using Pelbefen.Web.Console.Models.Core.Person;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
	public class SelectIssueChildPersonVM : SelectPersonVM
	{
		public Guid ParentIssueId { get; set; }

		public Guid? RelationContextId { get; set; }

		[Display(Name = "Add another assignee person")]
		public bool AddAnotherAssigneePerson { get; set; }

		public SelectIssueChildPersonVM() : base("Issues/SelectIssueChildPersonView")
		{

		}
	}
}
