/*
 * Reads SNMP credentials and lets the grid filter and sort by the credential's property names,
 * which are turned into the stored column names before the base listing runs.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Credentials;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class CredentialSnmpDAORepository : CRUDDAORepository<CredentialSnmp, CredentialSnmpEF>
    {
        public CredentialSnmpDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<CredentialSnmpEF> GetEntityRepository()
        {
            return _context.CredentialSnmp;
        }

        /// <summary>
        /// Registers the handlers on dataQuery.DataSourceRequest synchronously, then returns the
        /// base task without awaiting it, so this method adds no async step of its own.
        /// </summary>
        public override Task<DataAccessResult<CredentialSnmp>> GetAllAsync(DataQuery dataQuery)
        {
            // The grid names the port and the version as the credential does (PortNumber,
            // ProtocolVersion); the version's number is stored as text.
            new DataFilterBuilder<CredentialSnmpEF>()
                .AddFilterProvider(x => x.Member switch
                {
                    nameof(CredentialSnmp.PortNumber) => BuildIntFilter(x, y => y.Port),
                    nameof(CredentialSnmp.ProtocolVersion) => BuildStringFilter(x, y => y.Version),
                    _ => null
                })
                .AddSortProvider(x => x.Member switch
                {
                    nameof(CredentialSnmp.PortNumber) => y => y.Port,
                    nameof(CredentialSnmp.ProtocolVersion) => y => y.Version,
                    _ => null
                })
                .BuildAndApply(dataQuery.DataSourceRequest);
            // A member other than PortNumber or ProtocolVersion gets no filter or sort from the
            // providers above; the base receives the same dataQuery the handlers were applied to.
            return base.GetAllAsync(dataQuery);
        }
    }
}
