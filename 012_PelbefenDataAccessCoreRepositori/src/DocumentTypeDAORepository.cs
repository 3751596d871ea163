/*
 * Reads document types from the DocumentType set. Queries filtered by access levels or by system
 * code go through the inherited GetAllAsync. Single-value lookups project one column and return it
 * directly.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Specifications.ConfigurationItems;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class DocumentTypeDAORepository : CRUDDAORepository<DocumentType, DocumentTypeEF>
    {
        public DocumentTypeDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<DocumentTypeEF> GetEntityRepository()
        {
            return _context.DocumentType;
        }

        /// <summary>
        /// A null list means no access filtering. Any list, even an empty one, is turned by
        /// DocumentTypeAccessibleSpecification into an expression that is added to the query before
        /// it goes with dataQuery to the base GetAllAsync.
        /// </summary>
        public Task<DataAccessResult<DocumentType>> GetAllAsync(DataQuery dataQuery, List<DocumentTypeDataAccessLevel>? accessLevelParams)
        {
            var queryableEntities = _context.DocumentType.AsQueryable();

            if(accessLevelParams != null)
            {
                DocumentTypeAccessibleSpecification specification = new DocumentTypeAccessibleSpecification(accessLevelParams);
                queryableEntities = queryableEntities.Where(specification.ToExpression());
            }

            return base.GetAllAsync(queryableEntities, dataQuery); ;
        }

        public Task<DataAccessResult<DocumentType>> GetBySystemCodeAsync(DataQuery dataQuery, Guid systemCode)
        {
            var queryableEntities = _context.DocumentType
                .Where(x => x.SystemDocumentTypeCode == systemCode);

            return base.GetAllAsync(queryableEntities, dataQuery); ;
        }

        /// <summary>
        /// AsNoTracking keeps the loaded type out of the change tracker; the first item of the
        /// result's Data is returned, or null when no type has the id.
        /// </summary>
        public async Task<DocumentType> GetDocumentTypeByIdAsNoTracking(Guid id)
        {
            var queryableEntities = _context.DocumentType
            .Where(x => x.Id == id)
            .AsNoTracking();

            return (await base.GetAllAsync(queryableEntities, new DataQuery())).Data.FirstOrDefault();
        }

        public async Task<Guid?> GetDocumentTypeSystemCode(Guid id)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == id)
                .Select(x => x.SystemDocumentTypeCode)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Id is a non-nullable Guid, so FirstOrDefaultAsync gives Guid.Empty when no type has the
        /// code, and the return line turns that into null.
        /// </summary>
        public async Task<Guid?> GetDocumentTypeIdBySystemCode(Guid v)
        {
            var id = await GetEntityRepository()
                .Where(x => x.SystemDocumentTypeCode == v)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();
            return id == default(Guid) ? null : id;
        }

        /// <summary>
        /// Returns only the Name column, or null when the id is unknown.
        /// </summary>
        public async Task<string> GetDocumentTypeName(Guid id)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == id)
                .Select(x => x.Name)
                .FirstOrDefaultAsync();
        }
    }
}
