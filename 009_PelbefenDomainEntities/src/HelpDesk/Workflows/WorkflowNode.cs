namespace Pelbefen.Domain.Entities.HelpDesk.Workflows
{
    using Domain.Entities.Translations;
    using Domain.Entities.Users;
    using Domain.Entities.HelpDesk;
    using Pelbefen.Shared;
    using Pelbefen.Shared.Workflow;
    using System;
    using Domain.Entities.Common;
    using System.Collections.Generic;

    public class WorkflowNode : BaseModel
    {
        /// <summary>
        /// ¡Obsolete! Use the new JSON filed Name, with the Common components.
        /// </summary>
        [Obsolete]
        public string NameOld { get; set; }
        /// <summary>
        /// These languages should match the aliases that the user provided, in case of not provided,
        /// should be taken from the configured languages at the application level.
        /// </summary>
        public Translation Name { get; set; }
        /// <summary>
        /// NameId and Name describe the same translation; keep them consistent when setting either.
        /// </summary>
        public Guid? NameId { get; set; }

        /// <summary>
        /// ¡Obsolete! Use the new JSON filed Name, with the Common components.
        /// </summary>
        [Obsolete]
        public string DescriptionOld { get; set; }
        public Translation Description { get; set; }
        public Guid? DescriptionId { get; set; }

        public Guid? StageId { get; set; }
        public WorkflowStage Stage { get; set; }

        public Guid? StageActionId { get; set; }
        public WorkflowStageAction StageAction { get; set; }

        public Guid? ApprovalId { get; set; }
        public WorkflowApproval Approval { get; set; }

        /// <summary>
        /// Could contain additional conditions that should pass when a stage node has finished executing.
        /// One example could be that a stage action has an actual value of a process completed, but this
        /// condition could add another layer checking that the user who attend the issue, finished it with
        /// the process open without any action for some time.
        /// </summary>
        public Guid? ConditionId { get; set; }
        public WorkflowCondition Condition { get; set; }

        /// <summary>
        /// Rule Action to be executed.
        /// </summary>
        public Guid? RuleActionId { get; set; }
        public RuleActionDefinition RuleAction { get; set; }

        /// <summary>
        /// Defines the parameters to be applied in the given Workflow Stage
        /// Action, and the Rule Action to be executed.
        /// </summary>
        public WorkflowForm Form { get; set; }
        public Guid? FormId { get; set; }

        public Guid? WorkflowId { get; set; }
        public Workflow Workflow { get; set; }

        public double? X { get; set; }
        public double? Y { get; set; }

        /// <summary>
        /// These setters are private, so SoftDelete is the only way code outside this class marks a
        /// node removed.
        /// </summary>
        public DateTime? RemovedDate { get; private set; }
        public Guid? RemovedById { get; private set; }
        public Person RemovedBy { get; private set; }
        /// <summary>
        /// Determines when the action that this node is executed will be triggered.
        /// </summary>
        public WorkflowNodeInvokeMode InvokeMode { get; set; }
        /// <summary>
        /// List of nodes that are conected to the current node.
        /// </summary>
        public List<WorkflowNodeConnection> ChildConnections { get; set; } = [];

        /// <summary>
        /// List of nodes that are connected as a parent to the current node.
        /// </summary>
        public List<WorkflowNodeConnection> ParentConnections { get; set; } = [];

        /// <summary>
        /// Only RemovedDate and RemovedById are set, so the node stays in the graph and its
        /// connections remain until callers filter on RemovedDate.
        /// </summary>
        public void SoftDelete(Guid personId)
        {
            // The timestamp uses local server time, not UTC.
            RemovedDate = DateTime.Now;
            RemovedById = personId;
        }

        public WorkflowNodeType NodeType
        {
            get
            {
                // Inside an instance getter this is never null, so this branch always runs and the
                // final throw is not reached.
                if (this is not null)
                {
                    // Only the first non-null id in this order decides the type, so a node holding
                    // both a StageId and a ConditionId reports Stage.
                    return this.StageId is not null ? WorkflowNodeType.Stage :
                        this.RuleActionId is not null ? WorkflowNodeType.RuleAction :
                        this.StageActionId is not null ? WorkflowNodeType.StageAction :
                        this.ApprovalId is not null ? WorkflowNodeType.Approval :
                        this.ConditionId is not null ? WorkflowNodeType.Condition :
                        this.FormId is not null ? WorkflowNodeType.Form :
                        throw new ArgumentException();
                }
                throw new ArgumentException();
            }
        }
    }
}
