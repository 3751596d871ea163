/*
 * Holds one queued execution of a rule action. It repeats the definition's code, name, parameters,
 * module and flags, and adds the issue, rule and workflow node ids. Status, Result, Error and
 * ExecutedDate record the outcome, with Status as a plain integer.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class RuleActionQueue : BaseModel
	{
        public Guid? RuleActionDefinitionId { get; set; }
		public int ActionCode { get; set; }
		public string Name { get; set; }
		public string Parameters { get; set; }
		public int Module { get; set; }
		public Guid? IssueId { get; set; }
		public int Status { get; set; }
		public string Result { get; set; }
		public string Error { get; set; }
		public bool WithResult { get; set; }
		public bool RepeatInErrorCase { get; set; }
		public DateTime? CreatedDate { get; set; }
		public DateTime? ExecutedDate { get; set; }
		public Guid? RuleDefinitionId { get; set; }
		public Guid? WorkflowNodeId { get; set; }
	}
}
