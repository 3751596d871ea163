/*
 * Repository for virtual infrastructure elements that reads the VInfrastructureElement set of
 * EntityContext, with CRUDDAORepository as its base. Point lookups project one column (id, key,
 * parent id or name) and return null when nothing matches. The host, VM and cluster lists filter
 * by virtualization source and role flags, then pass the query to the base GetAllAsync with a
 * fresh DataQuery. The details method joins an element with its resources-usage row, read in a
 * separate query, into one DTO.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.VMOrHost;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Virtualization;

namespace Pelbefen.DataAccess.Core.Repositories.VM
{
    public class VInfrastructureElementRepository : CRUDDAORepository<VInfrastructureElement, VInfrastructureElementEF>
    {
        public VInfrastructureElementRepository(
            EntityContext context,
            IMapper mapper) : base(context, mapper)
        { }


        /// <summary>
        /// Points the inherited CRUD operations at the VInfrastructureElement set.
        /// </summary>
        protected override DbSet<VInfrastructureElementEF> GetEntityRepository()
        {
            return this._context.VInfrastructureElement;
        }



        public async Task<Guid?> GetVInfrastructureElementIdByIdentificationKey(string key)
        {
            var elementId = await _context.VInfrastructureElement
                .Where(x => x.IdentificationKey == key)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();

            // With no matching row, FirstOrDefaultAsync yields the default Guid, which is turned
            // into null so callers can test for "not found".
            return elementId == default ? null : elementId;
        }



        /// <summary>
        /// Returns null when no element has this id.
        /// </summary>
        public async Task<string> GetVMOrHostIdentificationKeyById(Guid id)
        {
            return await _context.VInfrastructureElement
                .Where(x => x.Id == id)
                .Select(x => x.IdentificationKey)
                .FirstOrDefaultAsync();
        }



        public async Task<Guid?> GetVInfrastructureElementParentIdById(Guid id)
        {
            var parentId = await _context.VInfrastructureElement
                .Where(x => x.Id == id)
                .Select(x => x.ParentId)
                .FirstOrDefaultAsync();

            // A missing row and an empty parent id both come back as null, so callers can't tell
            // an unknown id from an element without a parent.
            return parentId == Guid.Empty ? null : parentId;
        }



        public async Task<string> GetVInfrastructureElementNameById(Guid id)
        {
            return await _context.VInfrastructureElement
                .Where(x => x.Id == id)
                .Select(x => x.Name)
                .FirstOrDefaultAsync();
        }



        public Task<DataAccessResult<VInfrastructureElement>> GetAllHosts(int virtualizationType)
        {
            var query = _context.VInfrastructureElement
                .Where(x => x.VirtualizationSource == virtualizationType && x.IsHost);

            return base.GetAllAsync(query, new DataQuery());
        }




        /// <summary>
        /// VMs are the elements flagged as neither host nor cluster, so these three filters split
        /// elements by their role flags.
        /// </summary>
        public Task<DataAccessResult<VInfrastructureElement>> GetAllVMs(int virtualizationType)
        {
            var query = _context.VInfrastructureElement
                .Where(x => x.VirtualizationSource == virtualizationType && !x.IsHost && !x.IsCluster);

            return base.GetAllAsync(query, new DataQuery());
        }



        public Task<DataAccessResult<VInfrastructureElement>> GetAllClusters(int virtualizationType)
        {
            var query = _context.VInfrastructureElement
                .Where(x => x.VirtualizationSource == virtualizationType && x.IsCluster);

            return base.GetAllAsync(query, new DataQuery());
        }




        /// <summary>
        /// The element must exist: an unknown id leaves vmOrHost null and the initializer below
        /// throws NullReferenceException. The usage row is optional.
        /// </summary>
        public async Task<VInfrastructureElementDetailsDataDto> GetVInfrastructureElementDetailsData(Guid vIElementId)
        {
            var vmOrHost = await _context.VInfrastructureElement
                .Where(x => x.Id == vIElementId)
                .FirstOrDefaultAsync();

            // Only the first usage row linked to the element is read; no ordering is applied.
            var vmOrHostRUsage = await _context.VInfrastructureElementResourcesUsage
                .Where(x => x.VInfrastructureElementId == vIElementId)
                .FirstOrDefaultAsync();

            // Each usage figure falls back to -1 when there is no usage row. For example, an
            // element without usage data gets TotalCPUInMhz = -1 and MemoryUsageInMegabytes = -1,
            // while CPUMhz, CPUModel and CPUCoresNumber still come from the element row.
            return new VInfrastructureElementDetailsDataDto()
            {
                Id = vmOrHost.Id,
                IsHost = vmOrHost.IsHost,
                IsCluster = vmOrHost.IsCluster,
                Name = vmOrHost.Name,
                Notes = vmOrHost.Notes,
                Status = vmOrHost.Status,
                State = vmOrHost.State,
                Vendor = vmOrHost.Vendor,
                Model = vmOrHost.Model,
                DNSName = vmOrHost.DNSName,
                IPv4Address = vmOrHost.IPv4Address,
                OperatingSystem = vmOrHost.OperatingSystem,
                UptimeInSeconds = vmOrHost.UptimeInSeconds,
                VirtualMachinesCount = vmOrHost.VirtualMachinesCount,
                VirtualizationSource = vmOrHost.VirtualizationSource,

                TotalCPUInMhz = vmOrHostRUsage != null ? vmOrHostRUsage.TotalCPUInMhz : -1,
                CPUMhz = vmOrHost.CPUMhz,
                CPUModel = vmOrHost.CPUModel,
                CPUCoresNumber = vmOrHost.CPUCoresNumber,
                CPUUsageInMhz = vmOrHostRUsage != null ? vmOrHostRUsage.CPUUsageInMhz : -1,

                MemorySizeInMegabytes = vmOrHostRUsage != null ? vmOrHostRUsage.MemorySizeInMegabytes : -1,
                MemoryUsageInMegabytes = vmOrHostRUsage != null ? vmOrHostRUsage.MemoryUsageInMegabytes : -1,

                TotalStorageInMegabytes = vmOrHostRUsage != null ? vmOrHostRUsage.TotalStorageInMegabytes : -1,
                StorageUsageInMegabytes = vmOrHostRUsage != null ? vmOrHostRUsage.StorageUsageInMegabytes : -1
            };
        }
    }
}
