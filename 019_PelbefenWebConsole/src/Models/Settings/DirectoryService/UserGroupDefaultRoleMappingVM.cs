/*
 * Maps a user group name mask to a default role; DefaultRoleId may be null.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.DirectoryService
{
    public class UserGroupDefaultRoleMappingVM
    {
        [Display(Name = "User group mask")]
        public string UserGroupMask { get; set; }

        [Display(Name = "Default role")]
        public Guid? DefaultRoleId { get; set; }
    }
}
