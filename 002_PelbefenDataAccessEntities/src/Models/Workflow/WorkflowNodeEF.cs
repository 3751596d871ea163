/*
 * Entity Framework entity for a node in a workflow graph. Through optional keys a node refers to a
 * stage, stage action, approval, condition, rule action or form, and it can belong to a workflow.
 * Edges are connection rows kept in its child and parent lists, and the nullable X and Y values
 * hold its position. The name and description are translation references, with the plain-text
 * fields NameOld and DescriptionOld kept beside them.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Workflow
{
    public class WorkflowNodeEF : HorizonEntityBase, ISoftDeleteable
    {
        public string? NameOld { get; set; }

        [ForeignKey(nameof(NameId))]
        public TranslationEF? Name { get; set; }
        public Guid? NameId { get; set; }

        public string? DescriptionOld { get; set; }

        [ForeignKey(nameof(DescriptionId))]
        public TranslationEF? Description { get; set; }
        public Guid? DescriptionId { get; set; }

        [ForeignKey(nameof(Stage))]
        public Guid? StageId { get; set; }
        public WorkflowStageEF? Stage { get; set; }

        [ForeignKey(nameof(StageAction))]
        public Guid? StageActionId { get; set; }
        public WorkflowStageActionEF? StageAction { get; set; }

        [ForeignKey(nameof(Approval))]
        public Guid? ApprovalId { get; set; }
        public WorkflowApprovalEF? Approval { get; set; }

        [ForeignKey(nameof(Condition))] //SWITCH
        public Guid? ConditionId { get; set; }
        public WorkflowConditionEF? Condition { get; set; }

        [ForeignKey(nameof(RuleAction))]
        public Guid? RuleActionId { get; set; }
        public RuleActionDefinitionEF? RuleAction { get; set; }

        [ForeignKey(nameof(Form))]
        public Guid? FormId { get; set; }
        public WorkflowFormEF? Form { get; set; }

        [ForeignKey(nameof(Workflow))]
        public Guid? WorkflowId { get; set; }
        public WorkflowEF? Workflow { get; set; }
        /// <summary>
        /// These two lists are the ends of the same connection rows: a row appears in its parent's
        /// child list and in its child's parent list.
        /// </summary>
        public List<WorkflowNodeConnectionEF>? ChildConnections { get; set; }
        public List<WorkflowNodeConnectionEF>? ParentConnections { get; set; }
        public double? X { get; set; }
        public double? Y { get; set; }

        /// <summary>
        /// The removal date and the person who removed the node are both nullable. Here the remover
        /// is a person, not the user identity used in the warehouse metadata.
        /// </summary>
        public DateTime? RemovedDate { get; set; }

        [ForeignKey(nameof(RemovedBy))]
        public Guid? RemovedById { get; set; }
        public PersonEF? RemovedBy { get; set; }
        /// <summary>
        /// InvokeMode is a non-nullable enum, so a node that never sets it holds the enum's zero
        /// value.
        /// </summary>
        public WorkflowNodeInvokeMode InvokeMode { get; set; }
    }
}
