/*
 * Repository for the GSMModemConfiguration table built on the generic CRUD base class, which it
 * gives its DbSet. It adds a lookup that returns the id of the configuration flagged as default.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.GSMModems;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class GSMModemConfigurationDAORepository : CRUDDAORepository<GSMModemConfigurationDO, GSMModemConfigurationEF>
    {
        public GSMModemConfigurationDAORepository(EntityContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        protected override DbSet<GSMModemConfigurationEF> GetEntityRepository()
        {
            return _context.GSMModemConfiguration;
        }

        public async Task<Guid?> GetDefaultConfigurationId()
        {
            var result = await GetEntityRepository()
                .Where(x => x.IsDefault)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();
            // When no row has IsDefault set, FirstOrDefaultAsync yields Guid.Empty, which is
            // turned into null here. The query has no ordering, so if several rows are flagged,
            // which id comes back is not fixed.
            return result == Guid.Empty ? (Guid?)null : result;
        }
    }
}
