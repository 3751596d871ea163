/*
 * Reads organization types and can narrow them by an access-level specification and by system
 * code. It then passes the resulting query, together with the DataQuery, to the base class's
 * GetAllAsync.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Specifications.OrganizationTypes;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Specifications;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class OrganizationTypeDAORepository : CRUDDAORepository<OrganizationType, OrganizationTypeEF>
    {
        public OrganizationTypeDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        { }

        protected override DbSet<OrganizationTypeEF> GetEntityRepository()
        {
            return _context.OrganizationType;
        }

        public Task<DataAccessResult<OrganizationType>> GetAllWithSystemCode(Guid? systemCode, List<OrganizationTypeDataAccessLevel> accessLevelParams, DataQuery? dataQuery)
        {
            IQueryable<OrganizationTypeEF> query = _context.OrganizationType;
            // A null list skips access filtering entirely. A non-null list, even an empty one,
            // applies the specification.
            if (accessLevelParams != null)
            {
                OrganizationTypeAccessibleSpecification accessLevelSpecification = new(accessLevelParams);
                query = query.Where(accessLevelSpecification.ToExpression());
            }
            // A null systemCode matches types whose SystemCode is null, not all types.
            query = query.Where(c => c.SystemCode == systemCode);
            return base.GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<OrganizationType>> GetAsyncAsNoTrancking(Guid id, DataQuery? dataQuery)
        {
            return base.GetAllAsync(_context.OrganizationType.Where(x => x.Id == id).AsNoTracking(), dataQuery);
        }


        /// <summary>
        /// Uses the same access filtering as above but no system-code condition; its parameters
        /// come in the reverse order of the base overload.
        /// </summary>
        public Task<DataAccessResult<OrganizationType>> GetAllAsync(DataQuery? dataQuery, List<OrganizationTypeDataAccessLevel> accessLevelParams)
        {
            IQueryable<OrganizationTypeEF> query = _context.OrganizationType;
            if (accessLevelParams != null)
            {
                OrganizationTypeAccessibleSpecification accessLevelSpecification = new(accessLevelParams);
                query = query.Where(accessLevelSpecification.ToExpression());
            }
            return base.GetAllAsync(query, dataQuery);
        }

        public async Task<Guid?> GetOrganizationTypeIdBySystemCode(Guid code)
        {
            Guid id = await this._context.OrganizationType.Where(x => x.SystemCode == code).Select(x => x.Id).FirstOrDefaultAsync();
            // FirstOrDefaultAsync yields the default Guid when no type has that code, and that
            // value is turned into null for the caller.
            return (id == Guid.Empty) ? null : id;
        }
    }
}
