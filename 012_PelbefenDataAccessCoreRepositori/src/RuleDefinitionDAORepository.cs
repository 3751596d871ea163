/*
 * Reads and writes rule definitions stored as RuleDefinitionEF rows and returns them as domain
 * RuleDefinition objects through the inherited CRUD base. Most lookups build an IQueryable,
 * narrowing it by name, schedule, module, business object, triggering event or access-level
 * specification, then pass it with a DataQuery to the inherited GetAllAsync overload. CloneAsync
 * deep-copies a rule with its event relations, conditions and action relations, giving every
 * copied row a fresh id. Old-to-new id dictionaries keep the links between copied rows consistent.
 * Two SaveChangesAsync calls and a final edit of the starting condition fix the order in which
 * rows are written.
 */
using System.Linq.Expressions;
using AutoMapper;
using Kendo.Mvc;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Specifications.MenuCustomActions;
using Pelbefen.Domain.Specifications.RuleDefinitions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Queries;
using RuleDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleDefinition;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Every query goes through the shared EntityContext, so changes made here and by the repositories
/// created in CloneAsync share one change tracker.
/// </summary>
public class RuleDefinitionDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<RuleDefinition, RuleDefinitionEF>(context, mapper)
    {
        /// <summary>
        /// The inherited CRUD operations use this set, as do GetAsNoTrackingAsync and
        /// GetAllForListAsync below.
        /// </summary>
        protected override DbSet<RuleDefinitionEF> GetEntityRepository()
        {
            return _context.RuleDefinition;
        }

        public Task<bool> Exists(string name)
        {
            return _context.RuleDefinition.AnyAsync(x => x.Name == name);
        }

        public override Task<DataAccessResult<RuleDefinition>> GetAllAsync(DataQuery dataQuery)
        {
            // OrderIndex gives the base query a stable rule order before the caller's DataQuery is
            // applied.
            IQueryable<RuleDefinitionEF> q = _context.RuleDefinition.OrderBy(x => x.OrderIndex);

            return GetAllAsync(q, dataQuery);
        }

        public Task<DataAccessResult<RuleDefinition>> GetAll(string name)
        {

            IQueryable<RuleDefinitionEF> query = _context.RuleDefinition.Where(x => x.Name == name);

            // An empty DataQuery is passed because the name filter is the only restriction the
            // caller supplies.
            return GetAllAsync(query, new DataQuery());

        }

        public Task<DataAccessResult<RuleDefinition>> GetAllByScheduler(Guid taskSchedulerId)
        {

            IQueryable<RuleDefinitionEF> query = _context.RuleDefinition.Where(x => x.ScheduleId == taskSchedulerId);

            return GetAllAsync(query, new DataQuery());

        }


        /// <summary>
        /// ExecuteUpdateAsync sends one UPDATE straight to the database without the change tracker,
        /// so no SaveChangesAsync is needed. A tracked RuleDefinitionEF in this context keeps its
        /// old ActionCount, and an unknown id updates nothing.
        /// </summary>
        public async Task SetRuleDefinitionActionCount(Guid ruleDefinitionId, int count)
        {
            await _context.RuleDefinition
                   .Where(x => x.Id == ruleDefinitionId)
                   .ExecuteUpdateAsync(x =>
                       x.SetProperty(p => p.ActionCount, count)
                        );
        }

        public Task<DataAccessResult<RuleDefinition>> GetAll(int? module, int? businessObject, DataQuery dataQuery, List<RuleDefinitionDataAccessLevel> accesslevels = null)
        {
            IQueryable<RuleDefinitionEF> query = _context.RuleDefinition;

            // A null module or business object leaves that column unfiltered, so GetAll(null,
            // null, q) returns every rule the access levels allow.
            if (module.HasValue)
                query = query.Where(x => x.Module == module);

            if (businessObject.HasValue)
                query = query.Where(x => x.BusinessObject == businessObject);


            // The specification's expression is added as a further Where, so access filtering
            // combines with the module and business-object conditions by AND.
            if (accesslevels != null)
            {
                RuleDefinitionAccessibleSpecification spec = new RuleDefinitionAccessibleSpecification(accesslevels);
                query = query.Where(spec.ToExpression());
            }

            DataFilterBuilder<RuleDefinitionEF> builder = new();
            // The grid column TriggeringEventId has no matching property, so it is mapped to the
            // first event relation of each rule. Rules with several events are matched only by
            // whichever relation comes first. Guid.Parse throws for filter text that is not a
            // Guid.
            builder.AddFilterProvider(x => x.Member switch
            {
                "TriggeringEventId" => (Expression<Func<RuleDefinitionEF, bool>>)(y => y.RuleEventRelation.FirstOrDefault() != null && y.RuleEventRelation.FirstOrDefault().Event.Id == Guid.Parse((x.Value.ToString() ?? "").ToUpper())),

                _ => null,
            });

            // Sorting on the same column uses the first related event's name, and an empty string
            // stands in for rules without an event.
            builder.AddSortProvider(x => x.Member switch
            {
                "TriggeringEventId" => (Expression<Func<RuleDefinitionEF, object>>)(y => y.RuleEventRelation.FirstOrDefault() != null ? y.RuleEventRelation.FirstOrDefault().Event.Name ?? "" : ""),
                _ => null,
            });

            // Both providers are registered before this call, so they are in place when the
            // builder processes the request's filters and sorts.
            builder.BuildAndApply(dataQuery.DataSourceRequest);

            return GetAllAsync(query, dataQuery);
        }


        public Task<DataAccessResult<RuleDefinition>> GetAll(int triggeringEventCode, bool isAgent, List<MenuCustomActionDataAccessLevel> accessLevels = null, List<RuleDefinitionDataAccessLevel> ruleDefinitionAccesslevels = null)
        {
            // Both branches require an active rule that is linked to an event with the given code,
            // ordered by OrderIndex. With isAgent false, rules flagged IsAgent are also dropped,
            // so agent callers see a superset.
            IQueryable<RuleDefinitionEF> query = isAgent ? _context.RuleDefinition.Where(x => x.IsActive && x.RuleEventRelation.Any(y => y.Event.Code == triggeringEventCode)).OrderBy(x => x.OrderIndex) : _context.RuleDefinition.Where(x => x.IsActive && !x.IsAgent && x.RuleEventRelation.Any(y => y.Event.Code == triggeringEventCode)).OrderBy(x => x.OrderIndex);

            // Each optional access-level list narrows the query on its own, and when both are
            // given a rule must satisfy both specifications.
            if (accessLevels != null)
            {
                MenuCustomActionAccessibleSpecification spec = new MenuCustomActionAccessibleSpecification(accessLevels);
                query = query.Where(spec.ToExpression());
            }

            if (ruleDefinitionAccesslevels != null)
            {
                RuleDefinitionAccessibleSpecification spec = new RuleDefinitionAccessibleSpecification(ruleDefinitionAccesslevels);
                query = query.Where(spec.ToExpression());
            }

            return GetAllAsync(query, new DataQuery());
        }

        public Task<DataAccessResult<RuleDefinition>> GetAll(Guid? triggeringEventId)
        {
            var query = _context.RuleDefinition.Where(x => x.RuleEventRelation.Any(y => y.Event.Id == triggeringEventId)).OrderBy(x => x.OrderIndex);

            return GetAllAsync(query, new DataQuery());
        }

        public Task<DataAccessResult<RuleDefinition>> GetAllScheduled(DataQuery dataQuery)
        {
            // Only active rules with a schedule are returned. The caller's DataQuery is applied on
            // top of that.
            IQueryable<RuleDefinitionEF> query = _context.RuleDefinition.Where(x => x.ScheduleId != null && x.IsActive);

            return GetAllAsync(query, dataQuery);

        }
        /// <summary>
        /// Builds a list of rule ids and names for inline pickers. Rules are ordered by OrderIndex
        /// and optionally limited to the requested ids, then the request's filters and sorts are
        /// applied.
        /// </summary>
        public async Task<DataAccessResult<RuleDefinitionListInlineDto>> GetAllForListAsync(List<RuleDefinitionDataAccessLevel> accesslevels, GetRuleDefinitionListInlineListQuery dataQuery)
        {
            IQueryable<RuleDefinitionEF> q = GetEntityRepository();
            q = q.OrderBy(x => x.OrderIndex);

            // A null or empty id list means no id restriction, not an empty result.
            if (dataQuery.RuleDefinitionIds?.Any() == true)
            {
                q = q.Where(x => dataQuery.RuleDefinitionIds.Contains(x.Id));
            }

            // A filter builder for user groups is applied to the same DataSourceRequest before its
            // filters and sorts are put on the rule query.
            var builder = new DataFilterBuilder<UserGroupEF>();

            builder.AddUserGroupFiltersAndSorts(_context).BuildAndApply(dataQuery.DataSourceRequest);

            q = q.ApplyFilter(dataQuery.DataSourceRequest?.Filters);
            q = q.ApplySorts(dataQuery.DataSourceRequest?.Sorts);

            var result =
                await q.ApplyDataQuery(dataQuery)
                    .Select(x => new RuleDefinitionListInlineDto
                    {
                        Id = x.Id,
                        Name = x.Name
                    }).ToListAsync();
            var _result = new DataAccessResult<RuleDefinitionListInlineDto>(result);
            // The total is counted on q without ApplyDataQuery, so it covers the whole filtered
            // set and costs a second database round trip.
            _result.SetTotalCount(await q.CountAsync());
            return _result;
        }

          public async Task<string> GetRuleName(Guid id)
        {
            // Returns null when no rule has this id.
            return await _context.RuleDefinition.Where(x => x.Id == id).Select(x=>x.Name).FirstOrDefaultAsync();
        }
        public async Task<bool> GetRuleIsActive(Guid id)
        {
            // An unknown id yields false, the same value as an existing inactive rule.
            return await _context.RuleDefinition.Where(x => x.Id == id).Select(x=>x.IsActive).FirstOrDefaultAsync();
        }

         /// <summary>
         /// Joins the names of rules that use the action directly with those that use it through
         /// one of their conditions. A rule can appear twice, for example "Escalate, Escalate". No
         /// matches give an empty string.
         /// </summary>
         public async Task<string> GetExistingRuleNameForAction(Guid actionId)
        {
            var names = new List<string>();
            
            var rulesNames = await _context.RuleActionRelation.Where(x=>x.ActionId==actionId).Select(x=>x.Rule.Name).ToListAsync();
            var conditionrulesNames = await _context.RuleConditionActionRelation.Where(x=>x.ActionId==actionId).Select(x=>x.RuleCondition.Rule.Name).ToListAsync();
            
            if(rulesNames!=null)
            {
                names.AddRange(rulesNames);
            }

            if(conditionrulesNames!=null)
            {
                names.AddRange(conditionrulesNames);
            }

            return String.Join(", ",names);
        }

        /// <summary>
        /// The source rule is read without tracking, and its mapped copy gets a new Id, so AddAsync
        /// treats it as a new row. Indexing Data[0] presumes the id exists.
        /// </summary>
        public override async Task<Guid> CloneAsync(Guid id, string cloneName)
        {
            var rule = await GetAsNoTrackingAsync([id], new DataQuery());
            var copy = rule.Data[0];
            copy.Id = Guid.NewGuid();
            if (!string.IsNullOrEmpty(cloneName))
            {
                copy.Name = cloneName;
            }
            else
            {
                // A missing clone name derives one from the source, so "Escalate" becomes
                // "Escalate (Copy)".
                copy.Name = copy.Name + " (Copy)";
            }

            var ruleEventRelationRepo = new RuleEventRelationDAORepository(_context, mapper);
            var ruleConditionDefinitionRepo = new RuleConditionDefinitionDAORepository(_context, mapper);
            var ruleActionDefinitionRepo = new RuleActionDefinitionDAORepository(_context, mapper);
            var ruleActionRelationRepo = new RuleActionRelationDAORepository(_context, mapper);
            var ruleConditionActionRelationRepo = new RuleConditionActionRelationDAORepository(_context, mapper);

            var ruleConditionDefinitions = (await ruleConditionDefinitionRepo.GetAllAssociatedWithRule(id, new DataQuery())).Data;
            var ruleActionDefinitions = (await ruleActionDefinitionRepo.GetAllAssociatedWithRule(id)).Data;
            var ruleEvents = (await ruleEventRelationRepo.GetAll(id)).Data;

            // Actions attached to the rule's conditions are merged into the action list so they
            // get entries in the action id mapping as well.
            var exceptionHandlingActions = (await ruleActionDefinitionRepo.GetAllAssociatedWithConditions(ruleConditionDefinitions.Select(x => x.Id).ToList())).Data;
            ruleActionDefinitions.AddRange(exceptionHandlingActions);
            var ruleActionRelations = (await ruleActionRelationRepo.GetRuleActionRelationList(id)).Data;
            // All condition-action relations are loaded, then kept in memory only if their
            // ConditionId is one of this rule's conditions.
            var conditionActionresult = await ruleConditionActionRelationRepo.GetAllAsync();
            //Filtered without the orphaned relations
            var ruleConditionActions = conditionActionresult.Data.Where(x => ruleConditionDefinitions.Any(rc => rc.Id == x.ConditionId)).ToList();


            // Each dictionary maps an old id to a new one. DistinctBy stops ToDictionary from
            // throwing on a repeated id.
            var ruleConditionDefinitionMapping = ruleConditionDefinitions.DistinctBy(x => x.Id).ToDictionary(x => x.Id, x => Guid.NewGuid());
            var ruleActionDefinitionMapping = ruleActionDefinitions.DistinctBy(x => x.Id).ToDictionary(x => x.Id, x => Guid.NewGuid());
            var ruleActionMapping = ruleActionRelations.DistinctBy(x => x.Id).ToDictionary(x => x.Id, x => Guid.NewGuid());
            var ruleConditionActionMapping = ruleConditionActions.DistinctBy(x => x.Id).ToDictionary(x => x.Id, x => Guid.NewGuid());

            //Add RuleEvents
            foreach (var ruleEvent in ruleEvents)
            {
                // Event relations keep their event but point at the copy.
                ruleEvent.Id = Guid.NewGuid();
                ruleEvent.RuleId = copy.Id;

                await ruleEventRelationRepo.AddAsync(ruleEvent);
            }

            // This first save writes the copy and its event relations before the conditions that
            // reference copy.Id are added.
            await AddAsync(copy);
            await _context.SaveChangesAsync();

            //Add RuleConditionDefinitions
            foreach (var ruleConditionDefinition in ruleConditionDefinitions)
            {
                // Condition chains are redirected to the copies through the mapping, and a target
                // outside this rule throws KeyNotFoundException. Clearing the navigations stops EF
                // from attaching the original conditions.
                ruleConditionDefinition.Id = ruleConditionDefinitionMapping[ruleConditionDefinition.Id];

                if (ruleConditionDefinition.ContinueWithCheckIfTrue.HasValue)
                {
                    ruleConditionDefinition.ContinueWithCheckIfTrue = ruleConditionDefinitionMapping[ruleConditionDefinition.ContinueWithCheckIfTrue.Value];
                    ruleConditionDefinition.ContinueWithCheckIfTrueNavigation = null;
                }

                if (ruleConditionDefinition.ContinueWithCheckIfFalse.HasValue)
                {
                    ruleConditionDefinition.ContinueWithCheckIfFalse = ruleConditionDefinitionMapping[ruleConditionDefinition.ContinueWithCheckIfFalse.Value];
                    ruleConditionDefinition.ContinueWithCheckIfFalseNavigation = null;
                }

                ruleConditionDefinition.RuleId = copy.Id;
                // Condition-action relations are cleared here because the loop below inserts them
                // with remapped ids.
                ruleConditionDefinition.RuleConditionActionRelation = null;
                await ruleConditionDefinitionRepo.AddAsync(ruleConditionDefinition);
            }


            //Add RuleActionRelations
            foreach (var ruleActionRelation in ruleActionRelations)
            {
                // ActionId is kept, so the copied relations point to the same action definitions
                // as the source rule.
                ruleActionRelation.Id = ruleActionMapping[ruleActionRelation.Id];
                ruleActionRelation.RuleId = copy.Id;

                await ruleActionRelationRepo.AddAsync(ruleActionRelation);
            }

            //Add RuleConditionActionRelations
            foreach (var ruleConditionAction in ruleConditionActions)
            {
                ruleConditionAction.Id = ruleConditionActionMapping[ruleConditionAction.Id];
                // Only the condition side is remapped. The action side still refers to the
                // existing action.
                ruleConditionAction.ConditionId = ruleConditionDefinitionMapping[ruleConditionAction.ConditionId];

                await ruleConditionActionRelationRepo.AddAsync(ruleConditionAction);
            }

            await _context.SaveChangesAsync();

            // The starting condition can only be remapped after the copied conditions are saved,
            // so it is set in a separate edit with its navigation cleared.
            if (copy.StartingConditionId.HasValue)
            {
                copy.StartingConditionId = ruleConditionDefinitionMapping[copy.StartingConditionId.Value];
                copy.StartingCondition = null;

                await EditAsync(copy);
            }

            return copy.Id;
        }

        /// <summary>
        /// Loads the rules whose Id is in the list, untracked, through the base query. An empty
        /// list returns no rows.
        /// </summary>
        public async Task<DataAccessResult<RuleDefinition>> GetAsNoTrackingAsync(List<Guid> ids, DataQuery dataQuery)
        {
            return await GetAllAsync(GetEntityRepository().Where(x => ids.Contains(x.Id)).AsNoTracking(), dataQuery);
        }
    }
