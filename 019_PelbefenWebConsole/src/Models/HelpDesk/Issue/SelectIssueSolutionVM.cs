/*
 * Links an optional knowledge base post to the parent issue; the parameterless base constructor
 * gets no view path.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
	public class SelectIssueSolutionVM : ModalContentVM
	{
		public Guid? KnowledgeBasePostId { get; set; }

		public Guid ParentIssueId { get; set; }

		public SelectIssueSolutionVM() : base()
		{

		}
	}
}
