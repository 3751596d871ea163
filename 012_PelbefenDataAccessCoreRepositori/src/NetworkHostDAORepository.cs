/*
 * Reads and updates network host records on top of a generic CRUD repository that maps EF entities
 * to domain objects. The list and identification methods build a filtered query over the
 * NetworkHost set and pass it to the base GetAllAsync with a DataQuery. Each lookup returns only
 * the first mapped result, or null when nothing matches. The update methods run a single UPDATE
 * statement through ExecuteUpdateAsync, so tracked entities in the context are not refreshed.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Networking;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class NetworkHostDAORepository : CRUDDAORepository<NetworkHost, NetworkHostEF>
    {
        public NetworkHostDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        { }

        protected override DbSet<NetworkHostEF> GetEntityRepository()
        {
            return _context.NetworkHost;
        }

        public Task<DataAccessResult<NetworkHost>> GetAllForNetworkAddressAsync(string networkAddress, DataQuery dataQuery)
        {
            return GetAllAsync(_context.NetworkHost.Where(x => x.IPv4NetworkAddress == networkAddress), dataQuery);
        }

        public Task<DataAccessResult<NetworkHost>> GetAllForNetworkAddressAsync(string networkAddress, int deviceType, DataQuery dataQuery)
        {
            return GetAllAsync(_context.NetworkHost.Where(x => x.IPv4NetworkAddress == networkAddress && x.DeviceType == deviceType), dataQuery);
        }

        public async Task<NetworkHost> IdentifyHostByDNSName(string dnsName)
        {
            // Upper-casing both sides makes the comparison case-insensitive. Hosts with a null or
            // empty DNS name never match.
            var query = _context.NetworkHost.Where(x =>!string.IsNullOrEmpty(x.DNSName) && x.DNSName.ToUpper() == dnsName.ToUpper());
            var result = await GetAllAsync(query, new DataQuery());
            return result.Data.FirstOrDefault();
        }

        public async Task<NetworkHost> IdentifyHostByMacAddress(string macAddress)
        {
            // A host matches if its own MAC equals the input or if any of its network interfaces
            // does, compared case-insensitively.
            var query = _context.NetworkHost.Where(x =>
            (!string.IsNullOrEmpty(x.MacAddress) && x.MacAddress.ToUpper() == macAddress.ToUpper()) ||
            (x.NetworkInterfaces.Any(x => !string.IsNullOrEmpty(x.MacAddress) && x.MacAddress.ToUpper() == macAddress.ToUpper())));

            var result = await GetAllAsync(query, new DataQuery());
            return result.Data.FirstOrDefault();
        }

        public async Task<NetworkHost?> IdentifyHostByIPv4Address(string ipAddress)
        {
            var ip = System.Net.IPAddress.TryParse(ipAddress, out var parsedIp) ? parsedIp : null;
            var query = _context.NetworkHost.Where(x =>
            (!string.IsNullOrEmpty(x.IPv4Address) && x.IPv4Address.ToUpper() == ipAddress.ToUpper()) ||
            (x.NetworkInterfaces.Any(x => x.IPv4Address != null && x.IPv4Address == ip)));

            var result = await GetAllAsync(query, new DataQuery());
            return result.Data.FirstOrDefault();
        }

        public async Task<NetworkHost?> FindHostWithoutMacAddressAndName(string ipAddress)
        {
            var ip = System.Net.IPAddress.TryParse(ipAddress, out var parsedIp) ? parsedIp : null;
            // Only hosts known solely by IP qualify: no DNS name, no host MAC and no interface
            // carrying a MAC.
            var query = _context.NetworkHost.Where(x =>
            string.IsNullOrEmpty(x.DNSName) && string.IsNullOrEmpty(x.MacAddress) && !x.NetworkInterfaces.Any(xx => !string.IsNullOrEmpty(xx.MacAddress)) &&
            (x.IPv4Address.ToUpper() == ipAddress.ToUpper() || x.NetworkInterfaces.Any(xy=> xy.IPv4Address == ip)));

            var result = await GetAllAsync(query, new DataQuery());
            return result.Data.FirstOrDefault();
        }

        public Task<int> UpdateDeviceType(Guid id, int deviceType)
        {
            // Returns the number of rows changed, which is 0 when no host has this id.
            return _context.NetworkHost.Where(x => x.Id == id)
                .ExecuteUpdateAsync(u =>
                {
                    u.SetProperty(p => p.DeviceType, deviceType);
                });
        }

        public Task<int> UpdateWindowsCredentials(Guid windowsCredentialsId, List<Guid> ids)
        {
            // ids becomes an IN list in SQL, so an empty list updates no rows and returns 0.
            return _context.NetworkHost.Where(x => ids.Contains(x.Id))
                .ExecuteUpdateAsync(x =>
                {
                    x.SetProperty(y => y.CredentialWindowsId, windowsCredentialsId);
                });
        }

        public Task<int> UpdateSnmpCredential(Guid snmpCredentialsId, List<Guid> ids)
        {
            // Same bulk pattern as the Windows credential update; the returned count shows how
            // many of the ids existed.
            return _context.NetworkHost.Where(x => ids.Contains(x.Id))
                .ExecuteUpdateAsync(x =>
                {
                    x.SetProperty(y => y.CredentialSnmpId, snmpCredentialsId);
                });
        }


    }
}
