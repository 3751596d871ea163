/*
 * Repository for conditional data access levels, which belong to a conditional data access group
 * and carry an access level type and an AccessGranted value. Besides the inherited CRUD
 * operations, it lists levels by group or type and runs direct existence, lookup and update
 * queries against the UserConditionalDataAccessLevel table.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class UserConditionalDataAccessLevelDAORepository : CRUDDAORepository<UserConditionalDataAccessLevel, UserConditionalDataAccessLevelEF>
    {
        public UserConditionalDataAccessLevelDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }
        protected override DbSet<UserConditionalDataAccessLevelEF> GetEntityRepository()
        {
            return _context.UserConditionalDataAccessLevel;
        }

        public async Task EditAccessGranted(Guid levelId, string v)
        {
            // ExecuteUpdateAsync sends one UPDATE without loading the row, so tracked instances of
            // this level keep their old value, and an unknown id updates zero rows.
            await _context.UserConditionalDataAccessLevel.Where(x => x.Id == levelId).ExecuteUpdateAsync(x => x.SetProperty(x => x.AccessGranted, v));
        }

        public Task<DataAccessResult<UserConditionalDataAccessLevel>> GetAllAssociatedWithGroup(Guid conditionalGroupId, DataQuery request)
        {
            return GetAllAsync(_context.UserConditionalDataAccessLevel.Where(c => c.UserConditionalDataAccessGroupId == conditionalGroupId), request);
        }

        /// <summary>
        /// A missing DataQuery is replaced by a default one, and only the Data list of the result
        /// is returned.
        /// </summary>
        public async Task<List<UserConditionalDataAccessLevel>> GetAllWithAccessLevelType(DataAccessLevelType accessLevelType, DataQuery? dataQuery = null)
        {
            var query = _context.UserConditionalDataAccessLevel.Where(x => x.AccessLevelType == accessLevelType);
            return (await GetAllAsync(query, dataQuery ?? new DataQuery())).Data;
        }

        public Task<DataAccessLevelType?> GetAccessLevelType(Guid levelId)
        {
            // Casting to a nullable type lets an unknown id return null instead of the enum's
            // default value.
            return _context.UserConditionalDataAccessLevel.Where(x => x.Id == levelId).Select(x => (DataAccessLevelType?)x.AccessLevelType).FirstOrDefaultAsync();
        }

        public async Task<bool> ExistsByAccessLevelTypeForGroup(
            Guid userConditionalDataAccessGroupId,
            DataAccessLevelType accessLevelType)
        {
            // Returns true when the group already has a level of this type.
            return await _context.UserConditionalDataAccessLevel
                .AnyAsync(x => x.UserConditionalDataAccessGroupId == userConditionalDataAccessGroupId &&
                              x.AccessLevelType == accessLevelType);
        }
    }
}
