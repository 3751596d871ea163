/*
 * Modal page model for editing a role, holding the role and two tree lists of available
 * permissions.
 */
using Kendo.Mvc.UI;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Core.Role
{
    public class RolePageVM : ModalContentVM
    {
        /// <summary>
        /// Every member starts non-null, so a view can read them before they are filled.
        /// </summary>
        public RolePageVM() : base("Roles/RoleView")
        {
            Role = new RoleVM();
            AvalaiblePermissions = new List<TreeViewItemModel>();
            AvalaibleApiPermissions= new List<TreeViewItemModel>();
        }

        public RoleVM Role { get; set; }

        public List<TreeViewItemModel> AvalaiblePermissions { get; set; }
        public List<TreeViewItemModel> AvalaibleApiPermissions { get; set; }

    }
}
