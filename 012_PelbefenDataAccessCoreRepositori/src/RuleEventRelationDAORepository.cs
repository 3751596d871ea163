/*
 * Gives a generic CRUD base repository the RuleEventRelation table, the EF context and an
 * AutoMapper mapper, and adds a lookup of one rule's relations.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class RuleEventRelationDAORepository : CRUDDAORepository<RuleEventRelation, RuleEventRelationEF>
    {
        public RuleEventRelationDAORepository(Entities.Models.EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override DbSet<RuleEventRelationEF> GetEntityRepository()
        {
            return _context.RuleEventRelation;
        }

        public Task<DataAccessResult<RuleEventRelation>> GetAll(Guid ruleId)
        {
            DataQuery dataQuery = new DataQuery();
            // The query carries "Event" as a with-entry for the base method to use.
            dataQuery.AddWith("Event");

            // The rule id filter is applied to the DbSet before the base method runs the query.
            return base.GetAllAsync(GetEntityRepository().Where(x => x.RuleId == ruleId), dataQuery);
        }
    }
}
