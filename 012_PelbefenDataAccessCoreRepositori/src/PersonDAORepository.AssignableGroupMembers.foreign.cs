/*
 * Returns the ids of a user group's members who can be assigned as executives, ordered by first
 * name and then by last name. The permitted role ids are loaded first and are then used inside a
 * single person query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Specifications.Persons;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Person;


namespace Pelbefen.DataAccess.Core.Repositories;
public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
{

    public async Task<List<Guid>> GetAllAssignableUserGroupMemberIdsOrderedByFullName(Guid userGroupId)
    {
        // Role ids that carry the executive assignment permission; the query below checks both
        // direct identity roles and the default role of any group the person belongs to.
        var roleIds = await QueryRoleIdsWithPermission(AssignmentCode.Executive);

        // Both conditions are Any tests on the person, so each member appears once however many
        // identity roles or groups qualify them.
        return await _context.Person.Where(c => c.UserGroupMember.Any(x => x.UserGroupId == userGroupId))
            .Where(p =>
                p.UserIdentity.Any(identity =>
                    identity.UserIdentityRole.Any(role =>
                        roleIds.Contains(role.RoleId)
                    )
                )
                || p.UserGroupMember.Any(group => roleIds.Contains(group.UserGroup.DefaultRoleId.Value))
            )
            .OrderBy(x => x.FirstName).ThenBy(x => x.LastName)
            .Select(x => x.Id)
            .ToListAsync()
            ;
    }
}
