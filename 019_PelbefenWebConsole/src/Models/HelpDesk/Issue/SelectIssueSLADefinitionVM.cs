/*
 * Selects an SLA definition; SLAActionId is a plain int that reads 0 when not supplied, while a
 * null SLAdefinitionId fails Required.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
	public class SelectIssueSLADefinitionVM : ModalContentVM
	{
		public Guid? IssueSLAId { get; set; }

		public int SLAActionId { get; set; }

		[Display(Name = "SLA definition")]
		[Required(ErrorMessage = "SLA definition is required.")]
		public Guid? SLAdefinitionId { get; set; }

		public SelectIssueSLADefinitionVM() : base("Issues/SelectIssueSLADefinitionView")
		{

		}
	}
}
