/*
 * Reads the links between rule conditions and the actions they trigger, keyed by condition and
 * action Guids, either for one pair or as the ordered list for one condition.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class RuleConditionActionRelationDAORepository : CRUDDAORepository<RuleConditionActionRelation, RuleConditionActionRelationEF>
{
    public RuleConditionActionRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {

    }

    protected override DbSet<RuleConditionActionRelationEF> GetEntityRepository()
    {
        return _context.RuleConditionActionRelation;
    }

    public Task<DataAccessResult<RuleConditionActionRelation>> GetConditionActionRelation(Guid conditionId, Guid actionId)
    {
        // Returns a collection, so repeated links for the same pair all come back.
        return GetAllAsync(GetEntityRepository()
        .Where(x => x.ConditionId == conditionId && x.ActionId == actionId), new DataQuery());
    }

    public Task<DataAccessResult<RuleConditionActionRelation>> GetConditionActionRelationList(Guid conditionId)
    {
        // Sorting by OrderIndex gives the order of the condition's actions.
        return GetAllAsync(GetEntityRepository()
        .Where(x => x.ConditionId == conditionId).OrderBy(x => x.OrderIndex), new DataQuery());
    }
}
