/*
 * Repository for issue-category relation rows, built on the shared CRUD base with the
 * IssueCategoryRelation set as its table. One query returns mapped domain objects for a category
 * through the base GetAllAsync. The other reads only the configuration item ids linked to a
 * category straight from the context.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueCategoryRelationDAORepository : CRUDDAORepository<IssueCategoryRelationDO, IssueCategoryRelationEF>
    {
        public IssueCategoryRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {

        }

        protected override DbSet<IssueCategoryRelationEF> GetEntityRepository()
        {
            return _context.IssueCategoryRelation;
        }

        /// <summary>
        /// The filter is passed to the base GetAllAsync with a new DataQuery, so callers cannot add
        /// their own query options to this call.
        /// </summary>
        public Task<DataAccessResult<IssueCategoryRelationDO>> GetAllForIssueCategoryAsync(Guid? issueCategoryId)
        {
            IQueryable<IssueCategoryRelationEF> entitiesT = _context.IssueCategoryRelation;

            entitiesT = entitiesT
                .Where(x => x.IssueCategoryId == issueCategoryId);

            return GetAllAsync(entitiesT, new DataQuery());
        }

        /// <summary>
        /// The HasValue test runs before the Value read, so relations with no configuration item
        /// are skipped. Duplicate ids are kept.
        /// </summary>
        public Task<List<Guid>> GetConnectedConfigurationItemIds(Guid issueCategoryId)
        {
            return _context.IssueCategoryRelation
                .Where(x => x.IssueCategoryId == issueCategoryId && x.ConfigurationItemId.HasValue)
                .Select(x => x.ConfigurationItemId!.Value)
                .ToListAsync();
        }
    }
}
