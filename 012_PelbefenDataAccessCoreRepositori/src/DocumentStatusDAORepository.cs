/*
 * Reads document statuses from the DocumentStatus set and offers a name lookup that does not load
 * the whole entity.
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
    public class DocumentStatusDAORepository : CRUDDAORepository<DocumentStatus, DocumentStatusEF>
    {
        public DocumentStatusDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }
        protected override DbSet<DocumentStatusEF> GetEntityRepository()
        {
            return _context.DocumentStatus;
        }
        /// <summary>
        /// The Select makes the query fetch only the Name column; FirstOrDefaultAsync yields null
        /// when no status has the id.
        /// </summary>
        public async Task<string> GetDocumentStatusName(Guid id)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == id)
                .Select(x => x.Name)
                .FirstOrDefaultAsync();
        }
    }
}
