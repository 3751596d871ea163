/*
 * Reads connections between workflow nodes through the shared CRUD base: each public method
 * filters the context's WorkflowNodeConnection set and passes that query, with the caller's
 * DataQuery, to the base GetAllAsync overload, which runs it and returns a DataAccessResult.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Utilities.DataQueries;
using AutoMapper;
namespace Pelbefen.DataAccess.Core.Repositories.Workflows
{
    public class WorkflowNodeConnectionDAORepository : CRUDDAORepository<WorkflowNodeConnection, WorkflowNodeConnectionEF>
    {
        public WorkflowNodeConnectionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }


        protected override DbSet<WorkflowNodeConnectionEF> GetEntityRepository() => _context.WorkflowNodeConnection;

        /// <summary>
        /// Both ids must match, so this finds the direct edge from one given node to another rather
        /// than all edges touching either node.
        /// </summary>
        public Task<DataAccessResult<WorkflowNodeConnection>> GetAllAsync(Guid parentNodeId, Guid childNodeId, DataQuery dataQuery)
        {
            IQueryable<WorkflowNodeConnectionEF> query = GetEntityRepository().Where(x => x.ParentNodeId == parentNodeId && x.ChildNodeId == childNodeId);
            return GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<WorkflowNodeConnection>> GetAllWithParentAsync(Guid parentNodeId, DataQuery dataQuery)
        {
            IQueryable<WorkflowNodeConnectionEF> query = GetEntityRepository().Where(x => x.ParentNodeId == parentNodeId);
            return GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<WorkflowNodeConnection>> GetAllFromWorkflowAsync(Guid workflowId, DataQuery dataQuery)
        {
            // A connection qualifies if either end belongs to the workflow, so edges whose other
            // node sits in a different workflow are included; EF Core turns the navigation
            // properties here into joins.
            IQueryable<WorkflowNodeConnectionEF> query = GetEntityRepository().Where(x => x.ChildNode.WorkflowId == workflowId || x.ParentNode.WorkflowId == workflowId);
            return GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<WorkflowNodeConnection>> GetAllFromWorkflowAsyncAsNoTracking(Guid workflowId, DataQuery dataQuery)
        {
            // Same filter as above, but AsNoTracking keeps loaded entities out of the change
            // tracker, so edits to them are not saved by the context.
            IQueryable<WorkflowNodeConnectionEF> query = GetEntityRepository().AsNoTracking().Where(x => x.ChildNode.WorkflowId == workflowId || x.ParentNode.WorkflowId == workflowId);
            return GetAllAsync(query, dataQuery);
        }
    }

}
