/*
 * Gives CRUDDAORepository the context's set of attribute values whose parent is a configuration
 * item relation. It also adds a lookup that fetches the values belonging to a single relation.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class CIRelationAttributeValueDAORepository : CRUDDAORepository<CIRelationAttributeValue, AttributeValueEF<ConfigurationItemRelationEF>>
    {
        public CIRelationAttributeValueDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<AttributeValueEF<ConfigurationItemRelationEF>> GetEntityRepository() =>
            _context.ConfigurationItemRelationAttributeValue;

        /// <summary>
        /// Keeps only rows whose ParentId equals ciRelationId, then hands the query to GetAllAsync
        /// with a new DataQuery. The Include calls make EF Core load Definition and Parent in the
        /// same query, so both are filled on the returned entities.
        /// </summary>
        public Task<DataAccessResult<CIRelationAttributeValue>> GetAllForCIRelationAsync(Guid ciRelationId)
            => GetAllAsync(_context.ConfigurationItemRelationAttributeValue.Where(x => x.ParentId == ciRelationId)
                .Include(x => x.Definition)
                .Include(x => x.Parent), new DataQuery());
    }
}
