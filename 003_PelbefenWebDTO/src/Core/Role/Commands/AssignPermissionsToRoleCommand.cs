/*
 * Create command that sends a role id along with the list of RolePermissionDto entries to assign
 * to that role.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Role.Commands;

public class AssignPermissionsToRoleCommand : CreateCommand
{
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid RoleId { get; set; }

    public List<RolePermissionDto> RolePermissions { get; set; }
}
