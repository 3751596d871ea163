/*
 * Reads and clones rule action definitions, and builds grid rows for them, on top of the generic
 * CRUD repository. Most lookups filter the RuleActionDefinition set directly. The rule and
 * condition lookups instead start from the relation tables and project each link into an action
 * entity ordered by the link's OrderIndex, then hand the query to the base GetAllAsync. The grid
 * method pages and filters the definitions and reads the saved grid settings of a view. It then
 * runs extra per-row queries only for the relation and type-name columns those settings show.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Kendo.Mvc;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Queries;
using System.Linq.Dynamic.Core;
using Pelbefen.Shared;
using Microsoft.Data.SqlClient;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Repository for rule action definitions; the base class maps between the
    /// RuleActionDefinitionEF rows and the RuleActionDefinition domain type.
    /// </summary>
    public class RuleActionDefinitionDAORepository
           : CRUDDAORepository<RuleActionDefinition, RuleActionDefinitionEF>
    {
        public RuleActionDefinitionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        /// <summary>
        /// Supplies the table the inherited CRUD operations work on.
        /// </summary>
        protected override DbSet<RuleActionDefinitionEF> GetEntityRepository()
        {
            return _context.RuleActionDefinition;
        }

        public Task<bool> Exists(string name)
        {
            return _context.RuleActionDefinition.AnyAsync(x => x.Name == name);
        }

        /// <summary>
        /// Loads without change tracking, so the returned entity can be changed without the context
        /// saving it.
        /// </summary>
        public async Task<DataAccessResult<RuleActionDefinition>> GetAsNoTrackingAsync(Guid id)
        {
            return await GetAsync(GetEntityRepository().AsNoTracking(), id, new DataQuery());
        }

        public Task<DataAccessResult<RuleActionDefinition>> GetAll(string name)
        {
            return GetAllAsync(_context.RuleActionDefinition.Where(x => x.Name == name), new DataQuery());
        }

        /// <summary>
        /// Gets all rule action definitions associated with a rule, ordered by OrderIndex.
        /// </summary>
        public Task<DataAccessResult<RuleActionDefinition>> GetAllAssociatedWithRule(Guid ruleId)
        {
            // Each relation row becomes one action entity, so an action linked to the rule twice
            // is returned twice, in link order.
            IQueryable<RuleActionDefinitionEF> q = _context.RuleActionRelation
                .Where(x => x.RuleId == ruleId)
                .OrderBy(x => x.OrderIndex)
                .Select(x => new RuleActionDefinitionEF
                {
                    Id = x.ActionId,
                    ActionCode = x.Action.ActionCode,
                    Name = x.Action.Name,
                    Parameters = x.Action.Parameters,
                    Description = x.Action.Description,
                    Module = x.Action.Module
                });
            return GetAllAsync(q, new DataQuery());
        }

        /// <summary>
        /// Gets all rule action definitions associated with a specific condition.
        /// </summary>
        public Task<DataAccessResult<RuleActionDefinition>> GetAllAssociatedWithCondition(Guid conditionId, bool conditionResult)
        {
            // Only links for the given branch of the condition (true or false result) are read.
            // Module is not projected here, so it keeps its default value in the results.
            IQueryable<RuleActionDefinitionEF> q = _context.RuleConditionActionRelation
                .Where(x => x.ConditionId == conditionId && x.ConditionResult == conditionResult)
                .OrderBy(x => x.OrderIndex)
                .Select(x => new RuleActionDefinitionEF
                {
                    Id = x.ActionId,
                    ActionCode = x.RuleAction.ActionCode,
                    Name = x.RuleAction.Name,
                    Parameters = x.RuleAction.Parameters,
                    Description = x.RuleAction.Description
                });
            return GetAllAsync(q, new DataQuery());
        }

        /// <summary>
        /// Gets all rule action definitions associated with any of the given conditions.
        /// </summary>
        public Task<DataAccessResult<RuleActionDefinition>> GetAllAssociatedWithConditions(List<Guid> conditionIds)
        {
            // Links from both condition results are included, and an action linked to several of
            // the conditions appears once per link. An empty id list matches no rows.
            IQueryable<RuleActionDefinitionEF> q = _context.RuleConditionActionRelation
                .Where(x => conditionIds.Contains(x.ConditionId))
                .OrderBy(x => x.OrderIndex)
                .Select(x => new RuleActionDefinitionEF
                {
                    Id = x.ActionId,
                    ActionCode = x.RuleAction.ActionCode,
                    Name = x.RuleAction.Name,
                    Parameters = x.RuleAction.Parameters,
                    Description = x.RuleAction.Description
                });
            return GetAllAsync(q, new DataQuery());
        }

        /// <summary>
        /// Module is always filtered; a null businessObject or actionCode adds no filter for that
        /// field. With no dataQuery a default one is used.
        /// </summary>
        public Task<DataAccessResult<RuleActionDefinition>> GetAll(int module, int? businessObject, int? actionCode, DataQuery? dataQuery = null)
        {
            IQueryable<RuleActionDefinitionEF> query = _context.RuleActionDefinition.Where(x => x.Module == module);
            if (businessObject.HasValue)
            {
                query = query.Where(x => x.BusinessObject == businessObject);
            }
            if (actionCode.HasValue)
            {
                query = query.Where(x => x.ActionCode == actionCode);
            }
            return GetAllAsync(query, dataQuery ?? new DataQuery());
        }

        /// <summary>
        /// Registers a provider that turns a grid filter on ActionCode into an equality on the
        /// integer code; for any other member it returns null.
        /// </summary>
        private void ApplyDataSourceRequestFilter(DataFilterBuilder<RuleActionDefinitionEF> filterBuilder, DataQuery dataQuery)
        {
            filterBuilder.AddFilterProvider(x =>
            {
                // A null filter value becomes an empty string; the upper-casing leaves digits
                // unchanged, and int.Parse throws when the text is not a whole number.
                string searchValue = (x.Value?.ToString() ?? "").ToString().ToUpper();
                if (x.Member == "ActionCode")
                {
                    return y => y.ActionCode == int.Parse(searchValue);
                }
                return null;
            });

        }

        /// <summary>
        /// Builds one page of grid rows. Relation and type-name columns are filled only when a view
        /// definition is given and its saved settings show them.
        /// </summary>
        public async Task<DataAccessResult<RuleActionDefinitionGridInlineDto>> GetAllForGridAsync(GetRuleActionDefinitionInlineListQuery request, Guid? userIdentityId = null, Guid? userId = null)
        {
            var dataQuery = (DataQuery)request;
            IQueryable<RuleActionDefinitionEF> q = _context.RuleActionDefinition;
            if (request.Module.HasValue)
            {
                q = q.Where(x => x.Module == request.Module);
            }
            if (request.BusinessObject.HasValue)
            {
                q = q.Where(x => x.BusinessObject == request.BusinessObject);
            }
            var filterBuilder = new DataFilterBuilder<RuleActionDefinitionEF>();
            ApplyDataSourceRequestFilter(filterBuilder, dataQuery);
            // The filter builder is built from the request's DataSourceRequest before
            // ApplyDataQuery reads the same data query.
            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            IQueryable<RuleActionDefinitionEF> userFilteredQuery = (q).ApplyDataQuery(dataQuery);

            var viewDefinitionId = request.ViewDefinitionId;
            var ruleActionColumnVisible = false;
            var workflowRelationColumnVisible = false;
            var actionNameColumnVisible = false;
            // Without a view definition all three extra columns stay off.
            if (viewDefinitionId.HasValue)
            {
                var gridSettingsJson = await _context.UIConfiguration.Where(x => x.UIViewDefinitionId == viewDefinitionId).Select(x => x.Value).FirstOrDefaultAsync();

                GridSettings? gridSettings = null;
                if (!string.IsNullOrEmpty(gridSettingsJson))
                {
                    // Settings are parsed only when stored JSON exists; otherwise gridSettings
                    // stays null and every column counts as hidden.
                    gridSettings = JsonConvert.DeserializeObject<GridSettings>(gridSettingsJson);
                }

                ruleActionColumnVisible = GridColumnIsVisible(gridSettings, "RuleActionRelation");
                workflowRelationColumnVisible = GridColumnIsVisible(gridSettings, "WorkflowActionRelation");
                actionNameColumnVisible = GridColumnIsVisible(gridSettings, "ActionCode");
            }

            // The page is loaded into memory first, so the relation and type-name lookups below
            // run as separate queries for each row.
            var result = new DataAccessResult<RuleActionDefinitionGridInlineDto>(userFilteredQuery.ToList().Select(x =>
            {
                RuleActionDefinitionGridInlineDto def = new RuleActionDefinitionGridInlineDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    ActionCode = x.ActionCode
                };
                if (ruleActionColumnVisible)
                {
                    // The linked rules are stored as a JSON array of id/name pairs in a string
                    // field.
                    def.RuleActionRelation = JsonConvert.SerializeObject(GetRuleActionsAssociatedWithAction(def.Id).ToList());
                }
                if (workflowRelationColumnVisible)
                {
                    def.WorkflowActionRelation = JsonConvert.SerializeObject(GetWorkflowsAssociatedWithAction(def.Id).ToList());
                }
                if (actionNameColumnVisible)
                {
                    // Loads every localized name entry of the action type that has this row's
                    // code, then picks the one in the context's user language, or an empty string
                    // if none matches.
                    var name = _context.RuleActionType.Where(rat => rat.ActionCode == x.ActionCode).SelectMany(rat => rat.Name.Entries).ToList();
                    var lang = _context.UserLanguage;
                    def.ActionTypeName = name.FirstOrDefault(a => a.LanguageCode == lang)?.Text ?? "";
                }
                return def;
            }).ToList());
            // The total count is taken from q with only the request's filters, not the rest of
            // ApplyDataQuery, so it counts all matching rows rather than just this page.
            result.SetTotalCount(await q.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync());
            return result;
        }

        /// <summary>
        /// Collects rules that use the action either directly through RuleActionRelation or through
        /// a condition of the rule that links to the action. It yields runs only when the caller
        /// enumerates, and it runs one name query per rule.
        /// </summary>
        private IEnumerable<RuleActionDefinitionRelationDto> GetRuleActionsAssociatedWithAction(Guid actionId)
        {
            var rules = _context.RuleActionRelation.AsNoTracking()
                .Select(x => new { RuleId = x.Rule.Id, x.ActionId }).Where(x => x.ActionId == actionId).ToList().DistinctBy(x => x.RuleId);
            var conditions = _context.RuleConditionActionRelation.AsNoTracking().Select(x => new { x.ActionId, x.RuleCondition }).Where(x => x.ActionId == actionId && x.RuleCondition.RuleId != null).ToList();
            // The hash set merges the two sources, so a rule linked both ways is returned once;
            // conditions without a rule were excluded above.
            var ruleIds = conditions
                .DistinctBy(x => x.RuleCondition.RuleId)
                .Select(x => x.RuleCondition.RuleId!.Value)
                .Concat(rules.Select(x => x.RuleId))
                .ToHashSet();

            foreach (var ruleId in ruleIds)
            {
                // A rule whose name is null gets an empty title.
                var title = _context.RuleDefinition
                    .Select(x => new { x.Id, x.Name })
                    .AsNoTracking()
                    .FirstOrDefault(x => x.Id == ruleId)!
                    .Name ?? string.Empty;

                yield return new RuleActionDefinitionRelationDto()
                {
                    Name = title,
                    Id = ruleId
                };
            }
        }
        /// <summary>
        /// Returns each workflow that has a node running the action; nodes without a workflow are
        /// skipped.
        /// </summary>
        private IEnumerable<RuleActionDefinitionRelationDto> GetWorkflowsAssociatedWithAction(Guid actionId)
        {
            var workflows = _context.WorkflowNode.AsNoTracking().Where(x => x.RuleActionId == actionId && x.Workflow != null).Select(y => new RuleActionDefinitionRelationDto()
            {
                Id = y.WorkflowId!.Value,
                Name = y.Workflow!.Name
            });
            // Duplicates are removed in memory, after loading, because one workflow can hold
            // several nodes with the same action.
            return workflows.ToList().DistinctBy(z => z.Id);
        }

        public async Task<Guid?> GetActionIdByCode(Guid systemCode)
        {
            // FirstOrDefaultAsync yields Guid.Empty when no row matches, and that is turned into
            // null below; the same pattern is used by the next two lookups.
            Guid actionId = await _context.RuleActionDefinition.Where(x => x.SystemActionCode == systemCode).Select(x => x.Id).FirstOrDefaultAsync();
            return actionId == Guid.Empty ? null : actionId;
        }

        public async Task<Guid?> GetActionIdByName(string name)
        {
            // Both sides are upper-cased, so the name match ignores case.
            Guid actionId = await _context.RuleActionDefinition.Where(x => x.Name.ToUpper() == name.ToUpper()).Select(x => x.Id).FirstOrDefaultAsync();
            return actionId == Guid.Empty ? null : actionId;
        }

        public async Task<Guid?> GetActionIdByActionCode(int actionCode)
        {
            Guid actionId = await _context.RuleActionDefinition.Where(x => x.ActionCode == actionCode).Select(x => x.Id).FirstOrDefaultAsync();
            return actionId == Guid.Empty ? null : actionId;
        }
        public async Task<string> GetActionParametersByActionCode(int actionCode)
        {
            // Returns the parameters of the first definition with this code, or null when none
            // exists.
            return await _context.RuleActionDefinition.Where(x => x.ActionCode == actionCode).Select(x => x.Parameters).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Copies the stored definition under a new id and adds it; an empty cloneName gives the
        /// source name plus " (Copy)", e.g. "Notify" becomes "Notify (Copy)".
        /// </summary>
        public override async Task<Guid> CloneAsync(Guid id, string cloneName)
        {
            DataAccessResult<RuleActionDefinition> result = await this.GetAsync(new List<Guid> { id }, new DataQuery());
            RuleActionDefinition copy = result.Data[0];
            copy.Id = Guid.NewGuid();
            if (string.IsNullOrEmpty(cloneName))
            {
                copy.Name = copy.Name + " (Copy)";
            }
            else
            {
                copy.Name = cloneName;
            }
            await AddAsync(copy);
            return copy.Id;
        }

        /// <summary>
        /// Returns false when the settings or their column list are null or no column has this
        /// field; otherwise true only if the column is not hidden.
        /// </summary>
        private bool GridColumnIsVisible(GridSettings? s, string columnName)
        {
            var matchingColumn = s?.Columns?.Where(x => x.Field == columnName).FirstOrDefault();
            if (matchingColumn == null)
            {
                return false;
            }
            return !matchingColumn.Hidden;
        }
    }
}
