/*
 * Entity Framework entity for a directed edge from a parent workflow node to a child node. Its
 * OnTrue and OnFalse flags tie the edge to a true or a false result.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Workflow
{
    public class WorkflowNodeConnectionEF : HorizonEntityBase
    {
        [ForeignKey(nameof(ChildNode))]
        public Guid ChildNodeId { get; set; }
        public WorkflowNodeEF ChildNode { get; set; }
        /// <summary>
        /// Both keys are required and both target the node type. Each node lists these edges in its
        /// child and parent connection lists.
        /// </summary>
        [ForeignKey(nameof(ParentNode))]
        public Guid ParentNodeId { get; set; }
        public WorkflowNodeEF ParentNode { get; set; }
        public bool OnTrue { get; set; }
        public bool OnFalse { get; set; }
    }
}
