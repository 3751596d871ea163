/*
 * A plain data holder that links a role to one permission, carrying both ids, the permission
 * itself and its type.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Permission;
using Pelbefen.Web.Console.Resources;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Role
{
    public class RolePermissionVM
    {
       

        /// <summary>
        /// Id is an int, while the other keys are Guids.
        /// </summary>
        public int Id { get; set; }
        public Guid DralaDexId { get; set; }
        public Guid RoleId { get; set; }
        public Guid PermissionId { get; set; }
        public PermissionVM Permission { get; set; }
        public RolePermissionTypeVM PermissionType { get; set; }

        public RolePermissionVM()
        {
        }
    }
}
