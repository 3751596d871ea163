namespace Pelbefen.Domain.Entities.HelpDesk.Workflows
{
    using System;
    using Domain.Entities.Common;

    public class WorkflowNodeConnection : BaseModel
    {
        /// <summary>
        /// Indicates the node that points to the current one.
        /// </summary>
        public Guid ChildNodeId { get; set; }
        public WorkflowNode ChildNode { get; set; }

        /// <summary>
        /// Indicates the node to which the current one would point.
        /// </summary>
        public Guid ParentNodeId { get; set; }
        public WorkflowNode ParentNode { get; set; }

        /// <summary>
        /// Since this DTO is intended to work as a "pointer", OnTrue and OnFalse are a business specific type os parameters,
        /// what they are indicating is when the node should go from the previous node to the current one, or vice versa.
        /// </summary>
        public bool OnTrue { get; set; }
        public bool OnFalse { get; set; }
    }
}
