/*
 * Keeps automatic stage actions exclusive under a condition node. When the given node is an
 * automatic stage action, every other stage action child of its first Condition parent is set to
 * not automatic and saved through the repository.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared.Workflow;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;


namespace Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;

public class WorkflowNodeService
{
    private readonly DAOContext context;

    public WorkflowNodeService(DAOContext context)
    {
        this.context = context;
    }

    public async Task EnsureConnectedNodesValid(Guid nodeId)
    {
        var stageDataQuery = new DataQuery()
            .AddWith("ChildConnections.ChildNode");

        var dataQuery = new DataQuery()
            .AddWith("ParentConnections.ParentNode")
            .AddWith("StageAction")
            .AddWith("Stage");

        var nodeResult = await context.WorkflowNodeRepository.GetAsync(nodeId, dataQuery);
        // Data[0] assumes the node exists; an empty result throws here.
        WorkflowNode node = nodeResult.Data[0];

        var connectedNodes = node.ParentConnections
            .Select(x => x.ParentNode)
            .ToList();

        switch (node.NodeType)
        {
            case WorkflowNodeType.StageAction:
                if (!node.StageAction.IsAutomatic)
                    break;

                // Only the first Condition parent is considered, and a node with no Condition
                // parent changes nothing.
                var parentDict = connectedNodes.FirstOrDefault(x => x.NodeType == WorkflowNodeType.Condition);
                if (parentDict == null)
                    break;

                var connections = (await context.WorkflowNodeConnectionRepository.GetAllWithParentAsync(parentDict.Id, new DataQuery().AddWith("ChildNode.StageAction"))).Data;
                // Example: a condition has action children A, B and C, all automatic. Calling this
                // for A sets B and C to not automatic, so A is the only automatic one left. A
                // itself is excluded by id and not edited.
                var actionChildNodes = connections?.Where(x => x.ChildNode.NodeType == WorkflowNodeType.StageAction && x.ChildNodeId != node.Id)?.Select(x => x.ChildNode)?.ToList();
                if (actionChildNodes == null)
                    break;

                foreach (var actionChildNode in actionChildNodes)
                {
                    actionChildNode.StageAction.IsAutomatic = false;
                    await context.WorkflowNodeRepository.EditAsync(actionChildNode);
                }

                break;

            default:
                break;
        }
    }
}
