/*
 * Reads processing activity records and maps them through the CRUD base class. One query method
 * lists only the records linked to a given document through their DocumentRelation collection, and
 * reuses the base GetAllAsync for paging and mapping.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Settings;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ProcessingActivitiesRecordDAORepository : CRUDDAORepository<ProcessingActivitiesRecord, ProcessingActivitiesRecordEF>
    {
        public ProcessingActivitiesRecordDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<ProcessingActivitiesRecordEF> GetEntityRepository()
        {
            return _context.ProcessingActivitiesRecord;
        }

        public Task<DataAccessResult<ProcessingActivitiesRecord>> GetAllAssociatedWithDocument(Guid documentId, DataQuery? dataQuery = null)
        {
            // With no query given, an empty DataQuery is used.
            dataQuery = dataQuery ?? new DataQuery();

            // Any() keeps each record once, even when it has several relations to the same
            // document.
            return GetAllAsync(_context.ProcessingActivitiesRecord.Where(x => x.DocumentRelation.Any(y => y.DocumentId == documentId)), dataQuery);
        }
    }
}
