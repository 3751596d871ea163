/*
 * Holds one queued run of a rule action. The row carries its own copy of the action code, name,
 * parameters, module and flags, and tracks status, result, error, and creation and execution
 * times.
 */
using System;
#pragma warning disable CS8632

namespace Pelbefen.DataAccess.Entities.Models
{
    public class RuleActionQueueEF : HorizonEntityBase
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
        /// <summary>
        /// Rule, workflow node and issue are kept as bare keys, with no navigation properties here.
        /// </summary>
        public Guid? RuleDefinitionId { get; set; }
        public Guid? WorkflowNodeId { get; set; }
    }
}
