/*
 * Reads hardware scan records through Entity Framework Core. The class plugs the ScanHardware
 * table into a generic CRUD base and adds two filtered list queries, each passing a narrowed query
 * and the caller's DataQuery to the inherited GetAllAsync. It also builds a protocol DTO from an
 * agent's latest hardware scan, projecting processors, physical memory, disk drives and video
 * controllers in one database query.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Protocol.WindowsHardwareScan;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ScanHardwareDAORepository : CRUDDAORepository<ScanHardware, ScanHardwareEF>
    {
        public ScanHardwareDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Overrides the base hook so that inherited operations working on the entity set use the
        /// context's ScanHardware table.
        /// </summary>
        protected override DbSet<ScanHardwareEF> GetEntityRepository()
        {
            return _context.ScanHardware;
        }

        /// <summary>
        /// No ordering is added here, unlike GetAllForAgentAsync, so any ordering depends on how
        /// GetAllAsync applies dataQuery.
        /// </summary>
        public Task<DataAccessResult<ScanHardware>> GetAllForNetworkHostAsync(Guid networkHostId, DataQuery dataQuery)
        {
            return GetAllAsync(_context.ScanHardware.Where(x => x.NetworkHostId == networkHostId), dataQuery);
        }

        public Task<DataAccessResult<ScanHardware>> GetAllForAgentAsync(Guid agentId, DataQuery dataQuery)
        {
            // The filter and the newest-first ordering on ScanDate are composed before the base
            // call, so they become part of the query GetAllAsync receives along with dataQuery.
            return GetAllAsync(_context.ScanHardware.Where(x => x.AgentId == agentId).OrderByDescending(oe => oe.ScanDate), dataQuery);
        }

        /// <summary>
        /// Returns null when no agent matches agentId, because FirstOrDefaultAsync yields the
        /// default of a reference type on an empty result.
        /// </summary>
        public async Task<ScanWindowsHardwareProtocolDto> GetScanWindowsHardwareProtocol(Guid agentId)
        {
            // The query starts from Agent rather than ScanHardware because the latest scan is
            // reached through the agent's LastScanHardware navigation. Because the Select is a
            // projection that Entity Framework translates to SQL, only the listed columns are read
            // and no Include calls are needed. Each ToList builds a child list inside the DTO. If
            // several agents shared the id, FirstOrDefaultAsync would keep only the first.
            return await _context.Agent
            .Where(x => x.Id == agentId)
            .Select(x => new ScanWindowsHardwareProtocolDto
            {
                Processors = x.LastScanHardware.Processors.Select(y => new ScanWindowsProcessorProtocolDto
                {
                    Name = y.Name,
                    Description = y.Description,
                    Caption = y.Caption,
                    Status = y.Status,
                    AssetTag = y.AssetTag,
                    Manufacturer = y.Manufacturer,
                    SerialNumber = y.SerialNumber
                }).ToList(),
                PhysicalMemories = x.LastScanHardware.PhysicalMemory.Select(y => new ScanWindowsPhysicalMemoryProtocolDto
                {
                    Name = y.Name,
                    Description = y.Description,
                    Caption = y.Caption,
                    BankLabel = y.BankLabel,
                    Capacity = y.Capacity,
                    ConfiguredClockSpeed = y.ConfiguredClockSpeed,
                    DeviceLocator = y.DeviceLocator,
                    Manufacturer = y.Manufacturer,
                    MaxVoltage = y.MaxVoltage,
                    MinVoltage = y.MinVoltage,
                    Model = y.Model,
                    PartNumber = y.PartNumber,
                    SerialNumber = y.SerialNumber,
                    Speed = y.Speed,
                    Tag = y.Tag
                }).ToList(),
                DiskDrives = x.LastScanHardware.DiskDrives.Select(y => new ScanWindowsDiskDriveProtocolDto
                {
                    Name = y.Name,
                    Description = y.Description,
                    Caption = y.Caption,
                    Status = y.Status,
                    DeviceID = y.DeviceID,
                    FirmwareRevision = y.FirmwareRevision,
                    InterfaceType = y.InterfaceType,
                    Manufacturer = y.Manufacturer,
                    Model = y.Model,
                    Partitions = y.Partitions,
                    SerialNumber = y.SerialNumber,
                    Size = y.Size
                }).ToList(),
                VideoControllers = x.LastScanHardware.VideoControllers.Select(y => new ScanWindowsVideoControllerProtocolDto
                {
                    Name = y.Name,
                    Description = y.Description,
                    Caption = y.Caption,
                    Status = y.Status,
                    AdapterCompatibility = y.AdapterCompatibility,
                    AdapterDACType = y.AdapterDACType,
                    AdapterRAM = y.AdapterRAM,
                    CurrentBitsPerPixel = y.CurrentBitsPerPixel,
                    CurrentHorizontalResolution = y.CurrentHorizontalResolution,
                    CurrentNumberOfColors = y.CurrentNumberOfColors,
                    CurrentRefreshRate = y.CurrentRefreshRate,
                    CurrentVerticalResolution = y.CurrentVerticalResolution,
                    DriverVersion = y.DriverVersion,
                    VideoModeDescription = y.VideoModeDescription,
                    VideoProcessor = y.VideoProcessor
                }).ToList()
            })
            .FirstOrDefaultAsync();
        }
    }
}
