/*
 * Looks up one network host interface by MAC address, interface index, name or alias, or finds one
 * that has no MAC address. Each lookup builds a filtered query on the interface set and runs it
 * through the inherited GetAllAsync with a new DataQuery. It then takes the first item of the
 * list, or the default when nothing matches. Text lookups upper-case both sides, so case is
 * ignored. Rows with a null or empty field are skipped before that comparison.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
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
    public class NetworkHostInterfaceDAORepository : CRUDDAORepository<NetworkHostInterface, NetworkHostInterfaceEF>
    {
        public NetworkHostInterfaceDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<NetworkHostInterfaceEF> GetEntityRepository()
        {
            return _context.NetworkHostInterface;
        }

        #region Custom Methods

        /// <summary>
        /// This overload searches across all hosts, so a MAC address found on interfaces of two
        /// hosts yields whichever row comes first.
        /// </summary>
        public async Task<NetworkHostInterface> IdentifyHostInterfaceByMacAddress(string macAddress)
        {
            // Example: a stored value of "aa-bb" matches a macAddress argument of "AA-BB", because
            // both sides are upper-cased.
            var query = _context.NetworkHostInterface.Where(x => !string.IsNullOrEmpty(x.MacAddress) && x.MacAddress.ToUpper() == macAddress.ToUpper());
            var result = (await GetAllAsync(query, new DataQuery())).Data.ToList();

            return result.FirstOrDefault();
        }

        /// <summary>
        /// This overload is the same MAC lookup, limited to interfaces of the given host.
        /// </summary>
        public async Task<NetworkHostInterface> IdentifyHostInterfaceByMacAddress(Guid hostId, string macAddress)
        {
            var query = _context.NetworkHostInterface.Where(x => x.NetworkHostId == hostId && !string.IsNullOrEmpty(x.MacAddress) && x.MacAddress.ToUpper() == macAddress.ToUpper());
            var result = (await GetAllAsync(query, new DataQuery())).Data.ToList();

            return result.FirstOrDefault();
        }

        public async Task<NetworkHostInterface> IdentifyHostInterfaceByIndex(Guid hostId, int? interfaceIndex)
        {
            // The index is compared exactly, with no text handling.
            var query = _context.NetworkHostInterface.Where(x => x.NetworkHostId == hostId && x.InterfaceIndex == interfaceIndex);
            var result = (await GetAllAsync(query, new DataQuery())).Data.ToList();

            return result.FirstOrDefault();
        }

        public async Task<NetworkHostInterface> IdentifyHostInterfaceByName(Guid hostId, string name)
        {
            // The name test works like the MAC test: empty names never match, and case is ignored.
            var query = _context.NetworkHostInterface.Where(x => x.NetworkHostId == hostId && !string.IsNullOrEmpty(x.InterfaceName) && x.InterfaceName.ToUpper() == name.ToUpper());
            var result = (await GetAllAsync(query, new DataQuery())).Data.ToList();

            return result.FirstOrDefault();
        }

        public async Task<NetworkHostInterface> IdentifyHostInterfaceByAlias(Guid hostId, string alias)
        {
            // The alias test works the same way as the name test, on the Alias field.
            var query = _context.NetworkHostInterface.Where(x => x.NetworkHostId == hostId && !string.IsNullOrEmpty(x.Alias) && x.Alias.ToUpper() == alias.ToUpper());
            var result = (await GetAllAsync(query, new DataQuery())).Data.ToList();

            return result.FirstOrDefault();
        }

        /// <summary>
        /// This filter is the reverse of the MAC lookups' filter, so an interface returned here is
        /// never returned by them.
        /// </summary>
        public async Task<NetworkHostInterface> FindHostInterfaceWithoutMacAddress(Guid hostId)
        {
            var query = _context.NetworkHostInterface.Where(x => x.NetworkHostId == hostId && string.IsNullOrEmpty(x.MacAddress));
            var result = (await GetAllAsync(query, new DataQuery())).Data.ToList();

            return result.FirstOrDefault();
        }

        #endregion

    }
}
