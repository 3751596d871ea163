using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
    {
        /// <summary>
        /// Returns true if the person holds the role directly or through any group whose default
        /// role matches; a direct match skips the group query.
        /// </summary>
        public async Task<bool> IsUserStoreAdmin(Guid personId, Guid roleId)
        {
            var userIdentityExists = await _context.UserIdentity.Where(x => x.PersonId == personId)
                .Where(x => x.UserIdentityRole.Any(x => x.RoleId == roleId)).AnyAsync();

            if (userIdentityExists)
                return true;

            // A group counts only when the person is a member and its default role is set and
            // equals roleId.
            var adminUserGroupsExists = await _context.UserGroup.Where(x => x.UserGroupMember.Any(x => x.PersonId == personId) && x.DefaultRoleId.HasValue && x.DefaultRoleId == roleId).AnyAsync();

            return adminUserGroupsExists;
        }

    }
}
