/*
 * Edit model for a role, shown in a modal view, with its flags, its kind and its list of role
 * permissions. TraversePermissions walks every permission tree reachable from that list.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Core.Permission;

namespace Pelbefen.Web.Console.Models.Core.Role
{
    public class RoleVM : ModalContentVM, IPelbefenCloneable
    {

        public RoleVM() : base("Roles/RoleView")
        {
        }

        public Guid Id { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        [Display(Name = "Agent Service Desk")]
        public bool IsAgentServiceDesk { get; set; }

        [Display(Name = "Agent Management")]
        public bool IsAgentManagement { get; set; }

        [Display(Name = "Business approver")]
        public bool BusinessApprover { get; set; }

        [Display(Name = "Role kind")]
        public UserRoleKind? RoleKind { get; set; }


        public List<RolePermissionVM> RolePermissions { get; set; }

        /// <summary>
        /// Calls action on each permission depth-first, parent before children, starting from each
        /// role permission in list order. RolePermissions, each Permission and each Children
        /// collection must be non-null. For example, one root A with children B and C, where B has
        /// child D, gives the order A, B, D, C.
        /// </summary>
        public void TraversePermissions(Action<PermissionVM> action)
        {
            void TraversePermissions(PermissionVM permission)
            {
                action(permission);

                foreach (var permissionChild in permission.Children)
                {
                    TraversePermissions(permissionChild);
                }
            }

            foreach (var rolePermission in RolePermissions)
            {
                TraversePermissions(rolePermission.Permission);
            }
        }
    }
}
