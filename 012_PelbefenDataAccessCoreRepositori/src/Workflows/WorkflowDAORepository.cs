/*
 * Copies and queries help-desk workflows stored through Entity Framework Core. GetAllAsync lists
 * workflows not marked removed, and GetAsNoTrackingAsync loads workflows by Id without change
 * tracking. CloneAsync loads a workflow that way, then reads its nodes, connections and
 * conditions, gives each copied record a new Guid and adds it through the matching repository. All
 * of these repositories share this one's context and mapper.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories.Workflows
{
    public class WorkflowDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<Workflow, WorkflowEF>(context, mapper)
    {

        protected override DbSet<WorkflowEF> GetEntityRepository() => _context.Workflow;


        /// <summary>
        /// Lists workflows with soft-deleted rows (Removed true) left out; a null dataQuery becomes
        /// an empty DataQuery.
        /// </summary>
        public override async Task<DataAccessResult<Workflow>> GetAllAsync(DataQuery dataQuery)
        {
            if (dataQuery == null) dataQuery = new DataQuery();

            IQueryable<WorkflowEF> query = this._context.Workflow
                .Where(x => x.Removed == false);

            new DataFilterBuilder<WorkflowEF>().BuildAndApply(dataQuery?.DataSourceRequest);

            return await base.GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Returns the copy's new Id. An empty or null cloneName gives the old name plus " (Copy)",
        /// e.g. "Onboarding" becomes "Onboarding (Copy)".
        /// </summary>
        public override async Task<Guid> CloneAsync(Guid id, string cloneName)
        {
            // The workflow must exist; the first loaded row gets a new Id so it is added as a new
            // record.
            var item = (await GetAsNoTrackingAsync([id], new DataQuery())).Data[0];
            item.Id = Guid.NewGuid();
            if (string.IsNullOrEmpty(cloneName)) item.Name = item.Name + " (Copy)";
            else item.Name = cloneName;


            var nodeRepo = new WorkflowNodeDAORepository(_context, mapper);
            var stageRepo = new WorkflowStageDAORepository(_context, mapper);
            var stageActionRepo = new WorkflowStageActionDAORepository(_context, mapper);
            var approvalRepo = new WorkflowApprovalDAORepository(_context, mapper);
            var conditionRepo = new WorkflowConditionDAORepository(_context, mapper);
            var ruleActionRepo = new RuleActionDefinitionDAORepository(_context, mapper);
            var formRepo = new WorkflowFormDAORepository(_context, mapper);
            var translationRepo = new TranslationDAORepository(_context, mapper);

            // The nodes are loaded with their stage, stage action, approval, condition, rule
            // action, form and both translations, so these are copied along with them.
            var query = new DataQuery().AddWith("Stage").AddWith("StageAction").AddWith("Approval").AddWith("Condition").AddWith("RuleAction").AddWith("Form").AddWith("Name.Entries").AddWith("Description.Entries");
            var nodes = (await nodeRepo.GetAllForWorkflowAsNoTrackingAsync(id, query)).Data;

            var connectionRepo = new WorkflowNodeConnectionDAORepository(_context, mapper);
            var connections = (await connectionRepo.GetAllFromWorkflowAsyncAsNoTracking(id, new DataQuery())).Data;

            // Each old Id is mapped to a new one before anything is rewritten, so connections can
            // be redirected later. DistinctBy stops ToDictionary from throwing on a repeated Id.
            // Example: nodes A and B joined by A→B become A′ and B′ joined by A′→B′.
            var ids = nodes.DistinctBy(x => x.Id).ToDictionary(x => x.Id, x => Guid.NewGuid());
            var connectionIds = connections.DistinctBy(x => x.Id).ToDictionary(x => x.Id, x => Guid.NewGuid());

            foreach (var node in nodes)
            {
                node.Id = ids[node.Id];
                node.WorkflowId = item.Id;
                node.Workflow = item;

                if (node.Name == null)
                    node.Name = new();

                // The name translation gets a fresh Id and key, so the copy does not share the
                // original's text. A node without a name gets an empty one. The key looks like
                // WorkflowNode_{new guid}_Name, and null entry text becomes "".
                node.NameId = Guid.NewGuid();
                node.Name.Id = (Guid)node.NameId;
                node.Name.Key = $"WorkflowNode_{node.NameId}_Name";
                foreach (var item1 in node.Name.Entries)
                {
                    item1.Id = Guid.NewGuid();
                    item1.TranslationId = (Guid)node.NameId;
                    item1.Text ??= "";
                }
                await translationRepo.AddAsync(node.Name);
                if (node.Description != null)
                {
                    // The description gets a fresh Id only when it exists, and its entry texts are
                    // kept as they are.
                    node.DescriptionId = Guid.NewGuid();
                    node.Description?.Id = (Guid)node.DescriptionId;
                    node.Description.Key = $"WorkflowNode_{node.DescriptionId}_Description";
                    foreach (var item1 in node.Description.Entries)
                    {
                        item1.Id = Guid.NewGuid();
                        item1.TranslationId = (Guid)node.DescriptionId;
                    }
                    await translationRepo.AddAsync(node.Description);
                }


                // Each attached stage, stage action, approval, condition and form is copied under
                // a new Id, and the node's foreign key points at the copy.
                if (node.Stage != null)
                {
                    node.Stage.Id = Guid.NewGuid();
                    node.StageId = node.Stage.Id;

                    await stageRepo.AddAsync(node.Stage);
                }

                if (node.StageAction != null)
                {
                    node.StageAction.Id = Guid.NewGuid();
                    node.StageActionId = node.StageAction.Id;


                    // When a node has a stage action, each of its name entries gets " (Copy)"
                    // appended, so "Review" becomes "Review (Copy)".
                    foreach (var entry in node.Name.Entries)
                    {
                        entry.Text += " (Copy)";
                    }
                    await stageActionRepo.AddAsync(node.StageAction);
                }

                if (node.Approval != null)
                {
                    node.Approval.Id = Guid.NewGuid();
                    node.ApprovalId = node.Approval.Id;
                    await approvalRepo.AddAsync(node.Approval);
                }

                if (node.Condition != null)
                {
                    node.Condition.Id = Guid.NewGuid();
                    node.ConditionId = node.Condition.Id;
                    await conditionRepo.AddAsync(node.Condition);
                }

                if (node.Form != null)
                {
                    node.Form.Id = Guid.NewGuid();
                    node.FormId = node.Form.Id;
                    await formRepo.AddAsync(node.Form);
                }

                await nodeRepo.AddAsync(node);
            }

            var conditionRepo1 = new WorkflowConditionDAORepository(_context, mapper);
            // Conditions tied to the workflow itself are copied too. With Workflow cleared,
            // WorkflowId is their only link to the copy.
            var conditions = await conditionRepo1.GetAllForWorkflowAsNoTracking(id, new DataQuery());
            foreach (var item1 in conditions)
            {
                item1.Id = Guid.NewGuid();
                item1.WorkflowId = item.Id;
                item1.Workflow = null;
                await conditionRepo1.AddAsync(item1);
            }

            foreach (var conn in connections)
            {
                // An endpoint that is not among the loaded nodes throws KeyNotFoundException.
                conn.Id = connectionIds[conn.Id];
                conn.ParentNodeId = ids[conn.ParentNodeId];
                conn.ChildNodeId = ids[conn.ChildNodeId];

                await connectionRepo.AddAsync(conn);
            }

            // The workflow record is added last, after its nodes, conditions and connections.
            await AddAsync(item);


            return item.Id;
        }


        public async Task<DataAccessResult<Workflow>> GetAsNoTrackingAsync(List<Guid> ids, DataQuery dataQuery)
        {
            // The results are untracked, so a caller such as CloneAsync can change their Ids
            // without affecting tracked entities.
            var query = GetEntityRepository().Where(x => ids.Contains(x.Id)).AsNoTracking();
            var result = await base.GetAllAsync(query, dataQuery);
            return result;
        }


        public async Task<string> GetExistingWorkflowNameForAction(Guid actionId)
        {
            // A workflow's name appears once for each of its nodes that uses the action. Nodes
            // without a workflow are skipped, and when there are no matches the result is an empty
            // string.
            List<string> res = await this._context.WorkflowNode.Where(x => x.RuleActionId == actionId && x.Workflow != null).Select(x => x.Workflow.Name).ToListAsync();
            return string.Join(", ", res);
        }

    }
}
