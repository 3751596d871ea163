/*
 * Reads and writes links between pairs of network host interfaces, using the inherited repository
 * operations on the set that GetEntityRepository returns. GetInterfaceConnection matches the two
 * interface ids in either order.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Network;
using Pelbefen.Domain.Entities.Networking;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class NetworkHostInterfaceConnectionDAORepository : CRUDDAORepository<NetworkHostInterfaceConnection, NetworkHostInterfaceConnectionEF>
    {
        public NetworkHostInterfaceConnectionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<NetworkHostInterfaceConnectionEF> GetEntityRepository()
        {
            return _context.NetworkHostInterfaceConnection;
        }

        public async Task<NetworkHostInterfaceConnection> GetInterfaceConnection(Guid interfaceId1, Guid interfaceId2)
        {
            // Both orderings are tested, so a row stored with Interface1Id = A and Interface2Id =
            // B is found for the call (A, B) and also for (B, A).
            var query = _context.NetworkHostInterfaceConnection.Where(x => 
            (x.NetworkHostInterface1Id == interfaceId1 && x.NetworkHostInterface2Id == interfaceId2) 
            || (x.NetworkHostInterface1Id == interfaceId2 && x.NetworkHostInterface2Id == interfaceId1));
            var result = (await GetAllAsync(query, new DataQuery())).Data.ToList();

            // If several rows match, the first in the returned list is used; if none match, the
            // default value is returned.
            return result.FirstOrDefault();
        }
    }
}
