/*
 * Reads and changes network definitions through the shared CRUD base. Both list methods keep only
 * networks that the given access levels allow. Deletion first loads the dependent scan logs and
 * host interfaces so EF can null their links. A bulk update marks networks that have a subnet mask
 * as an entire subnet.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Specifications.NetworkDefinitions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Settings.NetworkDefinition;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class NetworkDefinitionDAORepository : CRUDDAORepository<NetworkDefinition, NetworkDefinitionEF>
    {
        public NetworkDefinitionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<NetworkDefinitionEF> GetEntityRepository() => _context.NetworkDefinition;

        /// <summary>
        /// The scan logs and host interfaces of the network keep their rows: their optional link is
        /// set to null by EF (ClientSetNull), which needs them loaded before the network goes.
        /// </summary>
        public override async Task RemoveAsync(Guid id)
        {
            // Both loads run before the base removal so the dependent rows are already tracked
            // when the network is deleted.
            await _context.NetworkScanLog.Where(x => x.NetworkDefinitionId == id).LoadAsync();
            await _context.NetworkHostInterface.Where(x => x.NetworkDefinitionEF!.Id == id).LoadAsync();
            await base.RemoveAsync(id);
        }

        public Task<DataAccessResult<NetworkDefinition>> GetAllAsync(DataQuery dataQuery, List<NetworkDefinitionDataAccessLevel> accessLevels)
        {
            IQueryable<NetworkDefinitionEF> query = GetEntityRepository();
            // The specification becomes an expression, so the access filter is part of the
            // database query rather than applied in memory.
            query = query.Where(new NetworkDefinitionAccessibleSpecification(accessLevels).ToExpression());

            return base.GetAllAsync(query, dataQuery);
        }

        public async Task<DataAccessResult<NetworkDefinitionListDto>> GetAllForListAsync(DataQuery request, List<NetworkDefinitionDataAccessLevel> accessLevels)
        {
            IQueryable<NetworkDefinitionEF> q = GetEntityRepository();
            q = q.Where(new NetworkDefinitionAccessibleSpecification(accessLevels).ToExpression());

            // Projects just Id and Name for every accessible network. The count that follows is a
            // separate query over the same filter.
            var _result = new DataAccessResult<NetworkDefinitionListDto>(await q.Select(x => new NetworkDefinitionListDto { Id = x.Id, Name = x.Name }).ToListAsync());
            _result.SetTotalCount(await q.CountAsync());

            return _result;
        }

        /// <summary>
        /// Runs one database UPDATE without loading or tracking entities. Rows with a null or empty
        /// SubnetMask are left as they are, and no row is set back to false.
        /// </summary>
        public Task SetIsEntireNetwork() =>
            GetEntityRepository().Where(x => !string.IsNullOrEmpty(x.SubnetMask))
                .ExecuteUpdateAsync(y => y.SetProperty(x => x.IsEntireSubnet, true));
    }
}
