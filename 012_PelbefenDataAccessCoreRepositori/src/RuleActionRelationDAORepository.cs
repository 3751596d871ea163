/*
 * Reads the links between rules and their actions, keyed by the rule and action Guids. Lookups
 * either test for a link, fetch the rows for one rule and action pair, or list every action link
 * of one rule.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class RuleActionRelationDAORepository : CRUDDAORepository<RuleActionRelation, RuleActionRelationEF>
{
    public RuleActionRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {

    }

    protected override DbSet<RuleActionRelationEF> GetEntityRepository()
    {
        return _context.RuleActionRelation;
    }

    public Task<bool> ExistsRuleActionRelation(Guid ruleId, Guid actionId)
    {
        // Checks for a link without loading or mapping any row.
        return GetEntityRepository().Where(x => x.RuleId == ruleId && x.ActionId == actionId).AnyAsync();
    }

    public Task<DataAccessResult<RuleActionRelation>> GetRuleActionRelation(Guid ruleId, Guid actionId)
    {
        // Returns a collection, so if the same pair is linked more than once every such row comes
        // back.
        return GetAllAsync(GetEntityRepository()
        .Where(x => x.RuleId == ruleId && x.ActionId == actionId), new DataQuery());
    }

    public Task<DataAccessResult<RuleActionRelation>> GetRuleActionRelationList(Guid ruleId)
    {
        // Links are sorted by OrderIndex, which sets the order of a rule's actions.
        return GetAllAsync(GetEntityRepository()
        .Where(x => x.RuleId == ruleId).OrderBy(x => x.OrderIndex), new DataQuery());
    }
}
