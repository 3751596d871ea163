/*
 * Role with a name, a description, three agent and approver flags, and its permission links.
 * RolePermissionDto joins a role id to a permission id and can also carry the nested permission
 * and a permission type.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Permission;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.Role;

public class RoleDto : BaseDto
{
    public Guid Id { get; set; }

    public string Name { get; set; }
    public string Description { get; set; }

    public bool IsAgentServiceDesk { get; set; }
    public bool IsAgentManagement { get; set; }
    public bool BusinessApprover { get; set; }

    public List<RolePermissionDto> RolePermissions { get; set; }
}

public class RolePermissionDto
{
    public Guid DralaDexId { get; set; }
    public Guid RoleId { get; set; }
    public Guid PermissionId { get; set; }

    public PermissionDto Permission { get; set; }

    public RolePermissionTypeDto PermissionType { get; set; }
}
