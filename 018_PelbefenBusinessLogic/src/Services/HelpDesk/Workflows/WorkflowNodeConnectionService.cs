/*
 * Checks and creates directed links between workflow nodes. CreateConnection loads both nodes with
 * their existing child connections, fills in default run-on-true and run-on-false flags when the
 * request sets neither, and stores the connection only when ValidateConnection returns OK.
 * ValidateConnection applies its rules in order and returns the first failing rule as a Forbidden
 * result.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared.Workflow;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Workflows
{
    public class WorkflowNodeConnectionService
    {
        /// <summary>
        /// Both nodes need ChildConnections loaded, since the duplicate and downlink rules read
        /// them.
        /// </summary>
        public CommandResult ValidateConnection(WorkflowNode fromNode, WorkflowNode toNode, bool runOnTrue, bool runOnFalse)
        {
            // Node cannot be connected to itself.
            if (fromNode.Id == toNode.Id)
            {
                return new CommandResult(ResultStatus.Forbidden, "Node cannot be connected to itself.");
            }

            // Only one direct connection between 2 nodes is allowed.
            if (toNode.ChildConnections.Any(x => x.ChildNodeId == fromNode.Id && x.ParentNodeId == toNode.Id) ||
                fromNode.ChildConnections.Any(x => x.ChildNodeId == toNode.Id && x.ParentNodeId == fromNode.Id))
            {
                return new CommandResult(ResultStatus.Forbidden, "Only one direct connection between 2 nodes is allowed.");
            }

            // Only stage can be connected to stage action.
            if (fromNode.NodeType != WorkflowNodeType.Stage && toNode.NodeType == WorkflowNodeType.StageAction)
            {
                return new CommandResult(ResultStatus.Forbidden, "Only stage can be connected to stage action.");
            }

            // Stage can only be connected to stage action.
            if (fromNode.NodeType == WorkflowNodeType.Stage && toNode.NodeType != WorkflowNodeType.StageAction)
            {
                return new CommandResult(ResultStatus.Forbidden, "Stage can only be connected to stage action.");
            }

            if (fromNode.ChildConnections.Any())
            {
                if (fromNode.NodeType == WorkflowNodeType.Condition || fromNode.NodeType == WorkflowNodeType.Approval)
                {
                    // Condition and Approval nodes can only have a maximum of 2 downlinks.
                    if (fromNode.ChildConnections.Count >= 2)
                    {
                        return new CommandResult(ResultStatus.Forbidden, "The condition/approval can have a maximum of 2 downlinks.");
                    }

                    // Condition node can only have one downlink for each result, checked or not checked.
                    if (fromNode.ChildConnections.Any(x => x.OnFalse == runOnFalse || x.OnTrue == runOnTrue))
                    {
                        return new CommandResult(ResultStatus.Forbidden, "The condition/approval can only have one downlink, for each condition result.");
                    }
                }
                else if (fromNode.NodeType != WorkflowNodeType.Stage && fromNode.ChildConnections.Count >= 1) // Other node types links can only have 1 downlink.
                {
                    return new CommandResult(ResultStatus.Forbidden, "This node can only have 1 downlink.");
                }
            }

            // Condition result must be set to true or false
            if (fromNode.NodeType == WorkflowNodeType.Condition && runOnTrue == runOnFalse)
            {
                return new CommandResult(ResultStatus.Forbidden, "Condition result must be set to true or false.");
            }

            // Approval result must be set to true, false or always
            if (fromNode.NodeType == WorkflowNodeType.Approval && !runOnTrue && !runOnFalse)
            {
                return new CommandResult(ResultStatus.Forbidden, "Approval result must be set to true, false or always.");
            }

            return new CommandResult(ResultStatus.OK, "OK!");
        }

        public async Task<CommandResult> CreateConnection(DAOContext context, CreateWorkflowConnectionCommand request)
        {
            // ChildConnections are requested with each node because both the defaulting below and
            // ValidateConnection read them.
            var queryOptions = new DataQuery().AddWith("ChildConnections");
            var fromNode = (await context.WorkflowNodeRepository.GetAsync(request.FromId!.Value, queryOptions)).Data[0];
            var toNode = (await context.WorkflowNodeRepository.GetAsync(request.ToId!.Value, queryOptions)).Data[0];

            var connection = new WorkflowNodeConnection
            {
                Id = Guid.NewGuid(),
                ParentNodeId = fromNode.Id,
                ChildNodeId = toNode.Id,
                OnTrue = request.RunOnTrue,
                OnFalse = request.RunOnFalse,
            };

            // When the request sets neither flag, defaults are chosen. For a condition or approval
            // node with no downlinks the link runs on true (true/false); with an existing
            // true-only link it becomes false-only (false/true); with an existing false-only link
            // it becomes true-only. Stage actions run on both results, and other types keep both
            // flags false.
            if (!connection.OnTrue && !connection.OnFalse)
            {
                if (fromNode.NodeType == WorkflowNodeType.Condition || fromNode.NodeType == WorkflowNodeType.Approval)
                {
                    connection.OnTrue = !fromNode.ChildConnections.Any() ||
                        fromNode.ChildConnections.Any(x => x.OnFalse);
                    connection.OnFalse = fromNode.ChildConnections.Any(x => x.OnTrue);
                }
                else if (fromNode.NodeType == WorkflowNodeType.StageAction)
                {
                    connection.OnTrue = true;
                    connection.OnFalse = true;
                }
            }

            // Validation uses the defaulted flags, not the raw request values.
            var commandResult = ValidateConnection(fromNode, toNode, connection.OnTrue, connection.OnFalse);
            if (commandResult.CommandStatus != ResultStatus.OK)
            {
                return commandResult;
            }

            // Nothing is added when validation fails; on success the result carries the new
            // connection Id.
            await context.WorkflowNodeConnectionRepository.AddAsync(connection);

            return new CommandResult(connection.Id);
        }
    }
}
