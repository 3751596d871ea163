namespace Pelbefen.DataAccess.Entities.Models.Roles;

/// <summary>
/// Row of the Role table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class RoleEF : HorizonEntityBase
{
    public string Name { get; set; }
    public string? Description { get; set; }
    public bool IsAgentServiceDesk { get; set; }
    public bool IsAgentManagement { get; set; }
    public bool BusinessApprover { get; set; }
    public Guid? SystemCode { get; set; }
    public ICollection<RolePermissionEF> RolePermissions { get; set; }
}
