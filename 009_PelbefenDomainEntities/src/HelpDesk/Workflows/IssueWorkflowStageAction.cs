/*
 * Tracks one workflow stage action pending on an issue. It records who may process it, when it was
 * created, processed or canceled, and who last changed it.
 */
using Pelbefen.Domain.Entities.Common;
using System;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Runtime.CompilerServices;
namespace Pelbefen.Domain.Entities.HelpDesk.Workflows
{
	public class IssueWorkflowStageAction : BaseModel
	{
		/// <summary>
		/// Gives each instance a new Id at construction.
		/// </summary>
		public IssueWorkflowStageAction()
		{
			Id = System.Guid.NewGuid();
		}
		public DateTime? ProcessingDate { get; set; }
		public DateTime CreatedDate { get; set; }
		public DateTime? CanceledDate { get; set; }
		public Guid? ToBeProcessById { get; set; }
		public Person ToBeProcessBy { get; set; }
        public string UpdatedBy { get; set; }        
        public Guid? UpdatedByUserId { get; set; }        
        public DateTime UpdatedDate { get; set; }
		/// <summary>
		/// Three assignee options sit side by side: a specific person, any member of a user group,
		/// or any agent. Nothing here makes them exclusive, so a row can set more than one.
		/// </summary>
		public Guid? ToBeProcessByAnyMemberOfUserGroupId { get; set; }
		public bool ToBeProcessByAnyAgent { get; set; }
		public Guid? IssueId { get; set; }
		public Issue Issue { get; set; }
		public Guid? WorkflowStageActionId { get; set; }
		public WorkflowStageAction WorkflowStageAction { get; set; }
		public Guid? WorkflowStageId { get; set; }
		public WorkflowStage WorkflowStage { get; set; }
	}
}
