/*
 * Pairs one role id with a list of OU strings and is the element type of OUListUserRoles.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration
{
    public class DirectoryServiceOUListUserRoleDto
    {
        public Guid RoleId { get; set; }
        public List<string> OUs { get; set; }
    }
}
