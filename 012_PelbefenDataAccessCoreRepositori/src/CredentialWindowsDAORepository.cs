/*
 * Gives the CRUD base access to Windows credentials. It adds no query of its own, so every read
 * and write comes from the base class working on the CredentialWindows set.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Credentials;
using Pelbefen.Domain.Entities.Credentials;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class CredentialWindowsDAORepository : CRUDDAORepository<CredentialWindows, CredentialWindowsEF>
    {
        public CredentialWindowsDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<CredentialWindowsEF> GetEntityRepository()
        {
            return _context.CredentialWindows;
        }
    }
}
