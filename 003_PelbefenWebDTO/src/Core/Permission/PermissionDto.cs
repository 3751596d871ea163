using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.Permission;

/// <summary>
/// A permission of the permission tree; Code is its PermissionCode value.
/// </summary>
public class PermissionDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid? ParentId { get; set; }
    public List<PermissionDto> Children { get; set; }
    public int Code { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
}
