/*
 * Repository for rule condition definitions on top of a generic CRUD base that maps EF entities to
 * domain objects. The base is given the context's rule condition set. The query methods build a
 * filtered query, add navigation names to the DataQuery, and pass both to the base GetAllAsync.
 * EditRightOperandValue writes straight to the database instead.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class RuleConditionDefinitionDAORepository : CRUDDAORepository<RuleConditionDefinition, RuleConditionDefinitionEF>
    {
        public RuleConditionDefinitionDAORepository(EntityContext context, IMapper mapper)
            : base(context, mapper)
        {
        }
        /// <summary>
        /// Supplies the entity set the CRUD base works against.
        /// </summary>
        protected override DbSet<RuleConditionDefinitionEF> GetEntityRepository()
        {
            return _context.RuleConditionDefinition;
        }
        public async Task EditRightOperandValue(Guid conditionId, string v)
        {
            // ExecuteUpdateAsync runs one set-based UPDATE without loading or tracking entities,
            // so an unknown id changes no rows and raises no error.
            await _context.RuleConditionDefinition.Where(x => x.Id == conditionId).ExecuteUpdateAsync(x => x.SetProperty(x => x.RightOperandValue, v));
        }
        public Task<DataAccessResult<RuleConditionDefinition>> GetAllAssociatedWithRule(Guid ruleId, DataQuery dataQuery)
        {
            // AddWith changes the caller's DataQuery, so these navigation names stay on that
            // object after the call.
            dataQuery.AddWith(nameof(RuleConditionDefinitionEF.ContinueWithCheckIfFalseNavigation));
            dataQuery.AddWith(nameof(RuleConditionDefinitionEF.ContinueWithCheckIfTrueNavigation));
            dataQuery.AddWith(nameof(RuleConditionDefinitionEF.RuleConditionActionRelation));
            return base.GetAllAsync(_context.RuleConditionDefinition.Where(x => x.RuleId == ruleId), dataQuery);
        }
        public Task<DataAccessResult<RuleConditionDefinition>> GetAll(int module, int? businessObject, DataQuery dataQuery)
        {
            IQueryable<RuleConditionDefinitionEF> c = _context.RuleConditionDefinition;
            c = _context.RuleConditionDefinition.Where(x => x.Rule.Module == module);
            // A null business object means no filter, so every rule in the module matches.
            if (businessObject.HasValue)
            {
                c = c.Where(x => x.Rule.BusinessObject == businessObject);
            }
            dataQuery.AddWith(nameof(RuleConditionDefinitionEF.ContinueWithCheckIfFalseNavigation));
            dataQuery.AddWith(nameof(RuleConditionDefinitionEF.ContinueWithCheckIfTrueNavigation));
            return base.GetAllAsync(c, dataQuery);
        }
        public async Task<List<RuleConditionDefinition>> GetAllWithConditionType(int conditionType, DataQuery? dataQuery = null)
        {
            var c = _context.RuleConditionDefinition.Where(x => x.ConditionType == conditionType);
            // A null query becomes a default DataQuery, and only the Data part of the result is
            // returned.
            return (await base.GetAllAsync(c, dataQuery ?? new DataQuery())).Data;
        }
    }
}
