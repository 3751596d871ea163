using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Deputies of managers: a row lets DeputyId act for ManagerId. Temporal rows are created for
    /// the time of a manager's absence and removed when it ends.
    /// </summary>
    public class DeputyManagerDAORepository(EntityContext context, IMapper mapper)
        : CRUDDAORepository<DeputyManager, DeputyManagerEF>(context, mapper)
    {
        protected override DbSet<DeputyManagerEF> GetEntityRepository()
        {
            return _context.DeputyManager;
        }

        /// <summary>
        /// The deputy of the row with this id, or null.
        /// </summary>
        public Task<Guid?> GetDeputyId(Guid id)
        {
            return GetEntityRepository().Where(x => x.Id == id).Select(x => x.DeputyId).FirstOrDefaultAsync();
        }

        /// <summary>
        /// The rows in which the person is the deputy, i.e. the managers the person acts for.
        /// </summary>
        public Task<DataAccessResult<DeputyManager>> GetAllWithDeputy(Guid deputyId, DataQuery dataQuery)
        {
            return GetAllAsync(GetEntityRepository().Where(x => x.DeputyId == deputyId), dataQuery);
        }

        public Task<DataAccessResult<DeputyManager>> GetAllWithDeputyAsNotTrackingAsync(Guid deputyId)
        {
            return GetAllAsync(GetEntityRepository().AsNoTracking().Where(x => x.DeputyId == deputyId), new DataQuery());
        }

        public Task<DataAccessResult<DeputyManager>> GetAllTemporal(DataQuery dataQuery)
        {
            return GetAllAsync(GetEntityRepository().Where(x => x.IsTemporal), dataQuery);
        }

        /// <summary>
        /// Adds the row unless the same manager already has the same deputy with the same
        /// temporal flag; returns whether it was added.
        /// </summary>
        public async Task<bool> TryAddAsync(DeputyManager deputyManager)
        {
            var exists = await GetEntityRepository().AnyAsync(x =>
                x.ManagerId == deputyManager.ManagerId
                && x.DeputyId == deputyManager.DeputyId
                && x.IsTemporal == deputyManager.IsTemporal);

            if (exists)
                return false;

            await AddAsync(deputyManager);
            return true;
        }
    }
}
