/*
 * Reads issue relation contexts from the EF set and maps them to domain objects through the base
 * CRUD repository. The list and lookup methods filter that set by relation type, name or system
 * code, then pass the query with a DataQuery to the base GetAllAsync. The id and system-code
 * conversions and the existence check query the context directly, without mapping.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Z.Expressions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueRelationContextDAORepository : CRUDDAORepository<IssueRelationContext, IssueRelationContextEF>
    {
        public IssueRelationContextDAORepository(EntityContext context, IMapper mapper)
           : base(context, mapper)
        {
        }

        protected override DbSet<IssueRelationContextEF> GetEntityRepository()
        {
            // The base class runs its CRUD operations against this set.
            return _context.IssueRelationContext;
        }

        public Task<DataAccessResult<IssueRelationContext>> GetAllAsync(int relationType, DataQuery dataQuery)
        {
            return base.GetAllAsync(this.GetEntityRepository().Where(x => x.RelationType == relationType), dataQuery);
        }

        public Task<DataAccessResult<IssueRelationContext>> GetAllAsync(string name, int relationType)
        {
            return base.GetAllAsync(this.GetEntityRepository().Where(x => x.Name == name && x.RelationType == relationType), new DataQuery());
        }

        public Task<DataAccessResult<IssueRelationContext>> GetBySystemCodeAsync(Guid systemCode)
        {
            // Take(1) limits the result to one row; when no code matches, Data is empty.
            return base.GetAllAsync(this.GetEntityRepository().Where(x => x.SystemCode == systemCode).Take(1), new DataQuery());
        }

        // The consumer of an issue is the organization related in the Organization role.
        public async Task<IssueRelationContext?> GetConsumerRelationContext()
            => (await GetBySystemCodeAsync(Pelbefen.Shared.OrganizationRelationContextCode.Organization)).Data.FirstOrDefault();

        public async Task<Guid?> GetRelationContextIdBySystemCode(Guid v)
        {
            // When no row matches, FirstOrDefaultAsync yields Guid.Empty rather than null.
            Guid result = await _context.IssueRelationContext.Where(x => x.SystemCode == v).Select(x => x.Id).FirstOrDefaultAsync();
            // Guid.Empty counts as "not found" and becomes null, so a row whose Id is Guid.Empty
            // also returns null.
            if (result != default(Guid))
            {
                return result;
            }
            Guid? result2 = null;
            return result2;
        }

        public async Task<Guid?> GetRelationSystemCodeByContextId(Guid v)
        {
            Guid? result = await _context.IssueRelationContext.Where(x => x.Id == v).Select(x => x.SystemCode).FirstOrDefaultAsync();
            Guid? obj = result;
            Guid value = default(Guid);
            // A null result or any non-empty Guid is returned as is; only Guid.Empty is turned
            // into null.
            if (!(obj.HasValue ? new Guid?(obj.GetValueOrDefault()) : null).HasValue || (obj.HasValue ? new Guid?(obj.GetValueOrDefault()) : null) != value)
            {
                return result;
            }
            result = null;
            return result;
        }

        public Task<bool> ExistsRelationContext(string name, int relationType)
        {
            // AnyAsync only checks for a match, so no entity is loaded or mapped.
            return _context.IssueRelationContext.AnyAsync(x => x.Name == name && x.RelationType == relationType);
        }
    }
}
