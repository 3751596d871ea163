/*
 * Reads and updates user-group membership rows through the shared EntityContext, building on the
 * generic CRUD base, which gets its table from GetEntityRepository. Most methods are single
 * database queries filtered by group and person ids, and they return ids rather than whole
 * entities. Queue assignment uses two methods together: GetFirstPresentPersonIdToAssignByQueue
 * picks a member, and SetLastAssignmentPersonToIssueByQueueDate stamps a member so that the next
 * pick puts them behind others with the same OrderIndex.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Roles;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class UserGroupMemberDAORepository
        : CRUDDAORepository<UserGroupMember, UserGroupMemberEF>
    {
        public UserGroupMemberDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public bool ExistsMember(Guid userGroupId, Guid personId) => _context.UserGroupMember.Any(x => x.UserGroupId == userGroupId && x.PersonId == personId);

        protected override DbSet<UserGroupMemberEF> GetEntityRepository()
        {
            return _context.UserGroupMember;
        }

        public async Task<Guid?> GetMemberId(Guid personId, Guid userGroupId)
        {
            var pId = await _context.UserGroupMember
                .Where(x => x.PersonId == personId && x.UserGroupId == userGroupId)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();
            // When no row matches, projecting to a Guid and taking FirstOrDefaultAsync yields
            // Guid.Empty rather than null, so that value is turned into null here.
            return pId != Guid.Empty ? pId : null;
        }

        public async Task<List<Guid>> GetAllMemberPersonIds(Guid userGroupId) => await _context.UserGroupMember
                .Where(x => x.UserGroupId == userGroupId)
                .Select(x => x.PersonId)
                .ToListAsync();

        public async Task<List<Guid>> GetAllMemberAgentPersonIds(Guid userGroupId) => await _context.UserGroupMember
                .Where(x => x.UserGroupId == userGroupId && x.Person.IsAgentServiceDesk)
                .Select(x => x.PersonId)
                .ToListAsync();

        /// <summary>
        /// Candidates are present members of the group who hold a role with permission code 100,
        /// either directly on a user identity or through the default role of any group they belong
        /// to.
        /// </summary>
        public async Task<Guid?> GetFirstPresentPersonIdToAssignByQueue(Guid userGroupId)
        {
            // The role ids are loaded first so the member query below can test them with Contains
            // in the database.
            var roleIds = await QueryRoleIdsWithPermission(100);

            var personId = await _context.UserGroupMember
                .Where(x => x.UserGroupId == userGroupId)
                .Where(x =>
                    !x.Person.Absent &&
                    (
                        x.Person.UserIdentity.Any(identity =>
                            identity.UserIdentityRole.Any(role => roleIds.Contains(role.RoleId))
                        ) ||
                        x.Person.UserGroupMember.Any(group => roleIds.Contains(group.UserGroup.DefaultRoleId.Value))
                    )

                )
                .OrderByDescending(x => x.OrderIndex)
                .ThenBy(x => x.LastAssignmentPersonToIssueByQueueDate.HasValue)
                .ThenBy(x => x.LastAssignmentPersonToIssueByQueueDate)
                .Select(x => x.PersonId)
                .FirstOrDefaultAsync();

            return personId != Guid.Empty ? personId : null;
        }

        public Task<DataAccessResult<UserGroupMember>> GetDomainMemberList(Guid userGroupId, Guid domainControllerId) => GetAllAsync(_context.UserGroupMember
                                            .Where(x => x.UserGroupId == userGroupId && x.Person.DomainControllerId == domainControllerId), new DataQuery());

        /// <summary>
        /// ExecuteUpdateAsync sends one UPDATE straight to the database without loading or tracking
        /// entities, and returns the affected row count, which is 0 if the person is not a member.
        /// </summary>
        public async Task<int> SetLastAssignmentPersonToIssueByQueueDate(Guid userGroupId, Guid personId)
        {
            var sqlCommand = _context.UserGroupMember
                 .Where(x => x.UserGroupId == userGroupId &&
                             x.PersonId == personId)
                 .ExecuteUpdateAsync(x => x.SetProperty(p => p.LastAssignmentPersonToIssueByQueueDate, DateTime.UtcNow));
            return await sqlCommand;
        }

        private async Task<List<Guid>> QueryRoleIdsWithPermission(int permissionCode)
        {
            var roleIds = await _context.Role
                .Where(r => r.RolePermissions.Any(rp => rp.Permission.Code == permissionCode))
                .Select(r => r.Id)
                .ToListAsync();
            return roleIds;
        }
    }
}
