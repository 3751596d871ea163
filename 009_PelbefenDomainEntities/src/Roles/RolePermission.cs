/*
 * Links a role to one permission with a RolePermissionType; Id returns PermissionId, so rows for
 * different roles with the same permission report equal Ids.
 */
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Utilities.Others;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Domain.Entities.Roles
{
    public class RolePermission : IIdentifiable<Guid>
    {
        public Guid DralaDexId { get; set; }

        public Guid RoleId { get; set; }

        public Guid PermissionId { get; set; }

        public Permission Permission { get; set; }

        public RolePermissionType PermissionType { get; set; }

        public Guid Id => PermissionId;
    }
}
