/*
 * Pairs a user group name mask with an optional, nullable default role id.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration
{
    using System;

    public class UserGroupDefaultRoleMappingDto
    {
        public string UserGroupMask { get; set; }
        public Guid? DefaultRoleId { get; set; }
    }
}
