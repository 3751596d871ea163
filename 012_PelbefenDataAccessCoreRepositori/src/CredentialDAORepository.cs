/*
 * Reads stored credentials of every type, and adds one method that narrows the list to a single
 * credential type.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Credentials;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class CredentialDAORepository : CRUDDAORepository<Credential, CredentialEF>
    {
        public CredentialDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<CredentialEF> GetEntityRepository()
        {
            return _context.Credential;
        }

        /// <summary>
        /// A null credentialType lists credentials of all types through the plain GetAllAsync.
        /// Otherwise the set is filtered on CredentialType first; both paths use the caller's
        /// dataQuery.
        /// </summary>
        public async Task<DataAccessResult<Credential>> GetAllByCredentialType(CredentialType? credentialType, DataQuery dataQuery)
        {
            if (!credentialType.HasValue) { return await GetAllAsync(dataQuery); }

            return await GetAllAsync(_context.Credential.Where(x => x.CredentialType == credentialType), dataQuery);
        }
    }
}
