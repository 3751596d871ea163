using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Credentials;
using Pelbefen.Domain.Entities.Credentials;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Repository limited to the SNMP credential set; all operations come from the CRUD base.
    /// </summary>
    public class CredentialSnmpDAORepository : CRUDDAORepository<CredentialSnmp, CredentialSnmpEF>
    {
        public CredentialSnmpDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<CredentialSnmpEF> GetEntityRepository()
        {
            return _context.CredentialSnmp;
        }
    }
}
