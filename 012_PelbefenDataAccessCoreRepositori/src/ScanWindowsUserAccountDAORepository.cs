/*
 * Reads the Windows user accounts recorded by hardware scans, with EF rows mapped to domain
 * objects by the CRUD base class. GetEntityRepository points the base at the
 * ScanWindowsUserAccount set. The two queries find an agent's latest scan in different ways: one
 * takes the agent's ScanHardware row with the newest ScanDate, the other uses the agent's
 * LastScanHardwareId.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;
using AutoMapper;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ScanWindowsUserAccountDAORepository
        : CRUDDAORepository<ScanWindowsUserAccount, ScanWindowsUserAccountEF>
    {
        public ScanWindowsUserAccountDAORepository(EntityContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies the set that the base class's CRUD operations run against.
        /// </summary>
        protected override DbSet<ScanWindowsUserAccountEF> GetEntityRepository()
        {
            return _context.ScanWindowsUserAccount;
        }


        /// <summary>
        /// Keeps accounts whose ScanWindowsId equals the Id of this agent's ScanHardware row with
        /// the latest ScanDate, then hands the query and dataQuery to the base GetAllAsync.
        /// </summary>
        public Task<DataAccessResult<ScanWindowsUserAccount>> GetLastOfAgent(DataQuery dataQuery, Guid agentId)
        {
            DbSet<ScanWindowsUserAccountEF> userAccountDbSet = _context.ScanWindowsUserAccount;

            // Retrieve the accounts of the latest scan
            var query = userAccountDbSet.Where(x => x.ScanWindowsId == _context.ScanHardware
                .Where(e => e.AgentId == agentId)
                .OrderByDescending(oe => oe.ScanDate)
                .Select(oeId => oeId.Id)
                .FirstOrDefault());


            return GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Because the projection sits inside Select before ToListAsync, only these four fields are
        /// loaded. An empty agentIds list matches no row and returns an empty list.
        /// </summary>
        public async Task<List<ScanWindowsUserAccountWithAgentDto>> GetAllLastForAgentIds(List<Guid> agentIds)
        {
            // Prépare la requête filtrée selon la liste d'agentIds
            var query = _context.ScanWindowsUserAccount
                .Where(x => agentIds.Contains(x.ScanWindows.AgentId.Value) &&
                            x.ScanWindowsId == x.ScanWindows.Agent.LastScanHardwareId);
                            
            // Projection AVANT exécution
            return await query.Select(x => new ScanWindowsUserAccountWithAgentDto
            {
                Id = x.Id,
                Caption = x.Caption,
                AgentId = x.ScanWindows.AgentId,
                _Disallowed = x._Disallowed
            }).ToListAsync();
        }


    }
}
