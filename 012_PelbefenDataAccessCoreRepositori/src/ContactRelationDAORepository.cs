/*
 * Reads contact relation rows, each holding a contact id together with a person id or an
 * organization id. Each list lookup builds a Where on the ContactRelation set and passes it to the
 * base GetAllAsync, with either the caller's DataQuery or a new one. The Exists methods only ask
 * the database whether a matching row is there.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ContactRelationDAORepository : CRUDDAORepository<ContactRelation, ContactRelationEF>
    {
        public ContactRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<ContactRelationEF> GetEntityRepository()
        {
            return _context.ContactRelation;
        }

        /// <summary>
        /// Returns every relation row that has both ids, wrapped in a DataAccessResult from the
        /// base class, so the result can hold several rows or none, not just one entity.
        /// </summary>
        public async Task<DataAccessResult<ContactRelation>> GetPersonContact(Guid personId, Guid contactId)
        {
            return await GetAllAsync(_context.ContactRelation.Where(x => x.PersonId == personId && x.ContactId == contactId), new DataQuery());
        }
        /// <summary>
        /// Uses the same filter as the overload above, but passes the caller's dataQuery to the
        /// base instead of a new DataQuery.
        /// </summary>
        public async Task<DataAccessResult<ContactRelation>> GetPersonContact(Guid personId, Guid contactId, DataQuery dataQuery)
        {
            return await GetAllAsync(_context.ContactRelation.Where(x => x.PersonId == personId && x.ContactId == contactId), dataQuery);
        }
        public async Task<DataAccessResult<ContactRelation>> GetPersonContactRelations(Guid personId)
        {
            return await GetAllAsync(_context.ContactRelation.Where(x => x.PersonId == personId), new DataQuery());
        }
        /// <summary>
        /// Filters on OrganizationId alone, so rows that hold only a person id never match here.
        /// </summary>
        public async Task<DataAccessResult<ContactRelation>> GetOrganizationContactRelations(Guid organizationId)
        {
            return await GetAllAsync(_context.ContactRelation.Where(x => x.OrganizationId == organizationId), new DataQuery());
        }

        public async Task<DataAccessResult<ContactRelation>> GetOrganizationContact(Guid organizationId, Guid contactId, DataQuery dataQuery)
        {
            return await GetAllAsync(_context.ContactRelation.Where(x => x.OrganizationId == organizationId && x.ContactId == contactId), dataQuery);
        }

        public async Task<DataAccessResult<ContactRelation>> GetContact(Guid contactId, DataQuery dataQuery)
        {
            return await GetAllAsync(_context.ContactRelation.Where(x => x.ContactId == contactId), dataQuery);
        }

        /// <summary>
        /// AnyAsync becomes an existence query, so no rows are loaded or mapped.
        /// </summary>
        public async Task<bool> ExistsPersonContact(Guid personId, Guid contactId)
        {
            return await _context.ContactRelation.AnyAsync(x => x.PersonId == personId && x.ContactId == contactId);
        }
        /// <summary>
        /// Unlike ExistsPersonContact, this runs synchronously and blocks the calling thread until
        /// the database answers.
        /// </summary>
        public bool ExistsOrganizationContact(Guid organizationId, Guid contactId, DataQuery dataQuery)
        {
            return _context.ContactRelation.Any(x => x.OrganizationId == organizationId && x.ContactId == contactId);

        }

    }


}
