/*
 * Gives the base repository the NetworkScanLog set to work on. Scan log rows therefore get only
 * the inherited operations, with no custom queries or mapping.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Networking;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class NetworkScanLogDAORepository : CRUDDAORepository<NetworkScanLog, NetworkScanLogEF>
    {
        public NetworkScanLogDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<NetworkScanLogEF> GetEntityRepository()
        {
            return _context.NetworkScanLog;
        }



    }
}
