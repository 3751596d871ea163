/*
 * Tracks one workflow form attached to an issue: who must fill it, at which stage, and when it was
 * created, filled or canceled.
 */
using Pelbefen.Domain.Entities.Common;
using System;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Runtime.CompilerServices;
namespace Pelbefen.Domain.Entities.HelpDesk.Workflows
{
	public class IssueWorkflowForm : BaseModel
	{
		public DateTime? FillingDate { get; set; }
		public DateTime CreatedDate { get; set; }
		public DateTime? CanceledDate { get; set; }
		/// <summary>
		/// ToBeFillById is non-nullable, unlike the other ids, so every form row names an assignee.
		/// </summary>
		public Guid ToBeFillById { get; set; }
		public Person ToBeFillBy { get; set; }
		public Guid? IssueId { get; set; }
		public Issue Issue { get; set; }
		public Guid? WorkflowFormId { get; set; }
		public WorkflowForm WorkflowForm { get; set; }
		public Guid? WorkflowStageId { get; set; }
		public WorkflowStage WorkflowStage { get; set; }

		/// <summary>
		/// Assigns a new Id on construction, so a fresh instance has a key before anything else is
		/// set.
		/// </summary>
		public IssueWorkflowForm()
		{
			Id = System.Guid.NewGuid();
		}
	}
}
