/*
 * Makes a role's permission set equal to the permissions in the request and then drops the cached
 * permissions for that role. The role is loaded with its RolePermissions, and entries missing from
 * the request are removed both from the RolePermissions store and from the role. Entries new to
 * the role are mapped and added, and the role is then saved and committed. The cache entry is
 * removed only after the commit, and a failure while removing it does not change the result.
 */
using AutoMapper;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Role.Commands;

namespace Pelbefen.BusinessLogic.Core.Role.CommandHandlers
{
    public class AssignPermissionsToRoleCommandHandler(DAOContext context, IMapper mapper, IMemoryCache memoryCache)
        : CreateCommandHandler<AssignPermissionsToRoleCommand, Domain.Entities.Roles.Role>(context, mapper)
    {
        protected override ICRUDDAORepository<Domain.Entities.Roles.Role> GetCRUDDAORepository()
        {
            return _context.Roles;
        }

        public override async Task<ICommandResult> Handle(AssignPermissionsToRoleCommand request, CancellationToken cancellationToken)
        {
            // RolePermissions must be included here, because both comparisons below work on the
            // loaded collection.
            var role = (await GetCRUDDAORepository().GetAsync(request.RoleId, new DataQuery { With = new List<string> { "RolePermissions" } })).Data.FirstOrDefault();

            List<RolePermission> deletedPermissions = new List<RolePermission>();
            // Removals are gathered into a separate list first, so the role's collection is not
            // changed while it is being enumerated.
            foreach (var permission in role!.RolePermissions)
            {
                if (request.RolePermissions.Where(x => x.PermissionId == permission.PermissionId).FirstOrDefault() == null)
                {
                    deletedPermissions.Add(permission);
                }
            }

            foreach (var deletedPermission in deletedPermissions)
            {
                _context.RolePermissions.Remove(deletedPermission.RoleId, deletedPermission.PermissionId);
                role.RolePermissions.Remove(deletedPermission);
            }

            // Matching is by PermissionId only. For a role holding A and B and a request of B and
            // C, A is removed, C is added and B is left as is. A permission listed twice in the
            // request is added once, because the second pass finds the first.
            foreach (var permission in request.RolePermissions)
            {
                if (role.RolePermissions.Where(x => x.PermissionId == permission.PermissionId).FirstOrDefault() == null)
                {
                    var rolePermission = mapper.Map<RolePermission>(permission);
                    rolePermission.RoleId = request.RoleId;
                    rolePermission.DralaDexId = _context.DralaDexId;

                    role.RolePermissions.Add(rolePermission);
                }
            }

            await GetCRUDDAORepository().EditAsync(role);
            await _context.CommitAsync();

            // Cache invalidation
            try
            {
                // The key is built from the role id as role_<id>_permissions, and removing it only
                // has an effect if the same text is used as that role's cache key.
                var cacheKey = $"role_{request.RoleId}_permissions";
                memoryCache.Remove(cacheKey);
            }
            catch { /* ignore cache invalidation issues */ }

            return new CommandResult(request.RoleId);
        }
    }
}
