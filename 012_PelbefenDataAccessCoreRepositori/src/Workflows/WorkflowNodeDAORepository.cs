/*
 * Reads workflow nodes and the parent-to-child connections between them, building on a generic
 * CRUD repository that maps EF entities to domain objects. Queries that return a DataAccessResult
 * pass an IQueryable plus a DataQuery to the base GetAllAsync. Queries that return plain lists of
 * nodes map the loaded entities with MapEntityList. The connection queries start from
 * WorkflowNodeConnection, match the parent node by the id of its linked stage, stage action,
 * approval, form or node, and return the child nodes. Several queries skip nodes whose workflow is
 * Removed, but the connection, single-value and per-workflow queries apply no such filter.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage.Json;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
namespace Pelbefen.DataAccess.Core.Repositories.Workflows;

/// <summary>
/// Domain type WorkflowNode is paired with the EF entity WorkflowNodeEF; the context and mapper
/// come from the base class.
/// </summary>
public class WorkflowNodeDAORepository : CRUDDAORepository<WorkflowNode, WorkflowNodeEF>
{

    public WorkflowNodeDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// The WorkflowNode set is the starting point for every query here that calls
    /// GetEntityRepository.
    /// </summary>
    protected override DbSet<WorkflowNodeEF> GetEntityRepository()
    {
        return _context.WorkflowNode;
    }

    /// <summary>
    /// Hands callers the raw DbSet, so anything they query through it gets none of the Removed
    /// filtering applied below.
    /// </summary>
    public DbSet<WorkflowNodeEF> EFContext()
    {
        return _context.WorkflowNode;
    }

    /// <summary>
    /// Same paging path as the GetAllAsync override, but without the Workflow.Removed filter, so
    /// nodes of removed workflows are included.
    /// </summary>
    public Task<DataAccessResult<WorkflowNode>> GetAllIncludingRemovedAsync(DataQuery dataQuery)
    {
        var query = this.GetEntityRepository();

        return base.GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// Filters through the Workflow navigation so that nodes belonging to a workflow flagged
    /// Removed are left out, then delegates paging to the base overload.
    /// </summary>
    public override Task<DataAccessResult<WorkflowNode>> GetAllAsync(DataQuery dataQuery)
    {
        var query = this.GetEntityRepository()
            .Where(x => !x.Workflow.Removed);

        return base.GetAllAsync(query, dataQuery);
    }



    /// <summary>
    /// Contains on the id list becomes a set-membership test in the query; an empty list matches
    /// nothing. A fresh DataQuery is passed, so the base defaults for paging and sorting apply.
    /// </summary>
    public async Task<DataAccessResult<WorkflowNode>> GetAllStageActionNodeAsync(List<Guid> stageActionIds)
    {
        var query = this.GetEntityRepository()
        .Where(x => !x.Workflow.Removed);

        query = query.Where(x => x.StageActionId.HasValue && stageActionIds.Contains(x.StageActionId.Value));

        var dataQuery = new DataQuery();

        return await GetAllAsync(query, dataQuery);
    }


    /// <summary>
    /// Only nodes that have a stage are kept, so the result can be shorter than nodeIds, and its
    /// order need not follow the input.
    /// </summary>
    public async Task<List<Guid>> GetAllStageIdsByNodeIdAsync(List<Guid> nodeIds)
    {
        var result = await GetEntityRepository()
                    .Where(x => !x.Workflow.Removed)
                    .Where(x => (x.StageId.HasValue && nodeIds.Contains(x.Id)))
                    .Select(x => x.StageId!.Value)
                    .ToListAsync();

        return result;
    }


    /// <summary>
    /// Each connection whose parent is a node for stage id yields its child node; a child reached
    /// by two connections appears twice. The workflow Removed flag is not checked.
    /// </summary>
    public async Task<List<WorkflowNode>> GetAllNodesConnectedToStage(Guid id)
    {
        var result = await _context.WorkflowNodeConnection
                    .Where(x => x.ParentNode.StageId.HasValue && x.ParentNode.StageId == id)
                    .Include(x => x.ChildNode.StageAction)
                    .Select(x => x.ChildNode)
                    .ToListAsync();

        return MapEntityList(result);
    }


    /// <summary>
    /// Projects the child's StageActionId straight from the query, skipping children that have no
    /// stage action, so no entity is loaded or mapped.
    /// </summary>
    public async Task<List<Guid>> GetAllStageActionIdsConnectedToStage(Guid id)
    {
        var result = await _context.WorkflowNodeConnection
                    .Where(x => x.ParentNode.StageId.HasValue && x.ParentNode.StageId == id && x.ChildNode.StageActionId.HasValue)
                    .Select(x => x.ChildNode.StageActionId!.Value)
                    .ToListAsync();

        return result;
    }


    /// <summary>
    /// Parent is matched by its StageActionId. The Includes name the child's stage, condition, rule
    /// action, approval and form.
    /// </summary>
    public async Task<List<WorkflowNode>> GetAllNodesConnectedToStageAction(Guid id)
    {
        var result = await _context.WorkflowNodeConnection
                    .Where(x => x.ParentNode.StageActionId.HasValue && x.ParentNode.StageActionId == id)
                    .Include(x => x.ChildNode.Stage)
                    .Include(x => x.ChildNode.Condition)
                    .Include(x => x.ChildNode.RuleAction)
                    .Include(x => x.ChildNode.Approval)
                    .Include(x => x.ChildNode.Form)
                    .Select(x => x.ChildNode)
                    .ToListAsync();

        return MapEntityList(result);
    }



    /// <summary>
    /// onTrue picks the branch: true keeps connections flagged OnTrue, false keeps those flagged
    /// OnFalse. The parent is matched by its ApprovalId, not by node id.
    /// </summary>
    public async Task<List<WorkflowNode>> GetAllNodesConnectedToApproval(Guid id, bool onTrue)
    {

        var query = _context.WorkflowNodeConnection
                    .Where(x => x.ParentNode.ApprovalId.HasValue && x.ParentNode.ApprovalId == id);

        if (onTrue)
        {
            query = query.Where(x => x.OnTrue);
        }
        else
        {
            query = query.Where(x => x.OnFalse);
        }

        var result = await query
                    .Include(x => x.ChildNode.Stage)
                    .Include(x => x.ChildNode.Condition)
                    .Include(x => x.ChildNode.RuleAction)
                    .Include(x => x.ChildNode.Approval)
                    .Include(x => x.ChildNode.Form)
                    .Select(x => x.ChildNode)
                    .ToListAsync();

        return MapEntityList(result);
    }


    /// <summary>
    /// Unlike the approval query, nodeId is the parent node's own Id; ConditionId.HasValue only
    /// requires that this node is a condition node. Branch selection by onTrue works as in
    /// GetAllNodesConnectedToApproval.
    /// </summary>
    public async Task<List<WorkflowNode>> GetAllNodesConnectedToCondition(Guid nodeId, bool onTrue)
    {

        var query = _context.WorkflowNodeConnection
                    .Where(x => x.ParentNode.ConditionId.HasValue && x.ParentNode.Id == nodeId);

        if (onTrue)
        {
            query = query.Where(x => x.OnTrue);
        }
        else
        {
            query = query.Where(x => x.OnFalse);
        }
      

        var result = await query
                   .Include(x => x.ChildNode.Stage)
                    .Include(x => x.ChildNode.Condition)
                    .Include(x => x.ChildNode.RuleAction)
                    .Include(x => x.ChildNode.Approval)
                    .Include(x => x.ChildNode.Form)
                    .Select(x => x.ChildNode)
                    .ToListAsync();

        return MapEntityList(result);
    }


    /// <summary>
    /// Parent is matched by node Id and must carry a rule action; no OnTrue/OnFalse branch filter
    /// is applied.
    /// </summary>
    public async Task<List<WorkflowNode>> GetAllNodesConnectedToAction(Guid nodeId)
    {
        var result = await _context.WorkflowNodeConnection
                    .Where(x => x.ParentNode.RuleActionId.HasValue && x.ParentNode.Id == nodeId)
                    .Include(x => x.ChildNode.Stage)
                    .Include(x => x.ChildNode.Condition)
                    .Include(x => x.ChildNode.RuleAction)
                    .Include(x => x.ChildNode.Approval)
                    .Include(x => x.ChildNode.Form)
                    .Select(x => x.ChildNode)
                    .ToListAsync();

        return MapEntityList(result);
    }

    /// <summary>
    /// Parent is matched by its FormId; a form linked from several nodes gathers the children of
    /// all of them.
    /// </summary>
    public async Task<List<WorkflowNode>> GetAllNodesConnectedToForm(Guid id)
    {
        var result = await _context.WorkflowNodeConnection
                    .Where(x => x.ParentNode.FormId.HasValue && x.ParentNode.FormId == id)
                    .Include(x => x.ChildNode.Stage)
                    .Include(x => x.ChildNode.Condition)
                    .Include(x => x.ChildNode.RuleAction)
                    .Include(x => x.ChildNode.Approval)
                    .Include(x => x.ChildNode.Form)
                    .Select(x => x.ChildNode)
                    .ToListAsync();

        return MapEntityList(result);
    }

    /// <summary>
    /// A node with a null RuleActionId never equals actionId, so only nodes for that action are
    /// returned, including those of removed workflows.
    /// </summary>
    public Task<DataAccessResult<WorkflowNode>> GetAllForAction(Guid actionId)
    {
        var query = _context.WorkflowNode
                    .Where(x => x.RuleActionId == actionId);

        return GetAllAsync(query, new DataQuery());
    }


    /// <summary>
    /// FirstOrDefaultAsync on a Guid gives Guid.Empty when no node holds this stage; with several
    /// matches, which one comes back is not fixed.
    /// </summary>
    public async Task<Guid> GetStageNodeId(Guid id)
    {
        var result = await _context.WorkflowNode
            .Where(x => x.StageId.HasValue && x.StageId == id)
            .Select(x => x.Id)
            .FirstOrDefaultAsync();

        return result;
    }

    /// <summary>
    /// AsNoTracking because only one scalar is read; a missing node yields the enum's default value
    /// (0).
    /// </summary>
    public async Task<WorkflowNodeInvokeMode> GetInvokeMode(Guid id)
    {
        var result = await _context.WorkflowNode
          .AsNoTracking() 
            .Where(x => x.Id == id)
            .Select(x => x.InvokeMode)
            .FirstOrDefaultAsync();

        return result;
    }
    /// <summary>
    /// Finds a connection from a stage node to the node for this stage action and returns that
    /// stage's id, or null when there is none.
    /// </summary>
    public async Task<Guid?> GetParentStageId(Guid stageActionId)
    {
        var result = await _context.WorkflowNodeConnection
            .Where(x => x.ParentNode.StageId.HasValue && x.ChildNode.StageActionId.HasValue && x.ChildNode.StageActionId == stageActionId)
            .Select(x => x.ParentNode.StageId)
            .FirstOrDefaultAsync();

        return result;
    }

    /// <summary>
    /// Returns Guid.Empty when no node holds this stage action.
    /// </summary>
    public async Task<Guid> GetStageActionNodeId(Guid id)
    {
        var result = await _context.WorkflowNode
            .Where(x => x.StageActionId.HasValue && x.StageActionId == id)
            .Select(x => x.Id)
            .FirstOrDefaultAsync();

        return result;
    }
    /// <summary>
    /// Null either when no node holds the stage or when that node has no WorkflowId.
    /// </summary>
    public async Task<Guid?> GetWorkflowIdForStageId(Guid id)
    {
        var result = await _context.WorkflowNode
             .Where(x => x.StageId.HasValue && x.StageId == id)
             .Select(x => x.WorkflowId)
             .FirstOrDefaultAsync();

        return result;
    }

    /// <summary>
    /// Null when the node does not exist or is not a stage node.
    /// </summary>
    public async Task<Guid?> GetStageId(Guid id)
    {
        var result = await _context.WorkflowNode
            .Where(x => x.Id == id)
            .Select(x => x.StageId)
            .FirstOrDefaultAsync();

        return result;
    }


    /// <summary>
    /// True when any node of the workflow holds stageId; nodes with a null WorkflowId are excluded
    /// by the first filter.
    /// </summary>
    public async Task<bool> ExistsStageForWorkflowId(Guid workflowId, Guid stageId)
    {
        var result = await this._context.WorkflowNode
            .Where(x => x.WorkflowId.HasValue && x.WorkflowId == workflowId)
            .AnyAsync(x=>x.StageId == stageId);

        return result;
    }

    /// <summary>
    /// Returns tracked entities of one workflow, with no Removed check on the workflow.
    /// </summary>
    public Task<DataAccessResult<WorkflowNode>> GetAllForWorkflowAsync(Guid workflowId, DataQuery dataQuery)
    {
        var query = this
            .GetEntityRepository()
            .Where(x => x.WorkflowId == workflowId);

        return base.GetAllAsync(query, dataQuery);
    }
    /// <summary>
    /// Lists every stage node across workflows that are not Removed.
    /// </summary>
    public Task<DataAccessResult<WorkflowNode>> GetAllStagesNodeAsync(DataQuery dataQuery)
    {
        var query = this
             .GetEntityRepository()
             .Where(x => x.StageId.HasValue && !x.Workflow.Removed);

        return base.GetAllAsync(query, dataQuery);
    }
    /// <summary>
    /// Same as GetAllForWorkflowAsync, but the context does not track the loaded entities, so
    /// changes to them are not saved by a later SaveChanges.
    /// </summary>
    public Task<DataAccessResult<WorkflowNode>> GetAllForWorkflowAsNoTrackingAsync(Guid workflowId, DataQuery dataQuery)
    {
        var query = this.
            GetEntityRepository()
            .AsNoTracking()
            .Where(x => x.WorkflowId == workflowId);
        return base.GetAllAsync(query, dataQuery);
    }
}
