/*
 * Reads document relation contexts from the DocumentRelationContexts set of the shared
 * EntityContext, and adds a lookup by system code to the inherited CRUD operations.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class DocumentRelationContextDAORepository : CRUDDAORepository<DocumentRelationContext, DocumentRelationContextEF>
    {
        public DocumentRelationContextDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }
        protected override DbSet<DocumentRelationContextEF> GetEntityRepository()
        {
            return _context.DocumentRelationContexts;
        }
        public Task<DataAccessResult<DocumentRelationContext>> GetBySystemCodeAsync(Guid systemCode)
        {
            // Take(1) caps the query at one row, so if several contexts shared a system code, only
            // the first one returned would reach GetAllAsync.
            return GetAllAsync(GetEntityRepository().Where(x => x.SystemCode == systemCode).Take(1), new DataQuery());
        }
    }
}
