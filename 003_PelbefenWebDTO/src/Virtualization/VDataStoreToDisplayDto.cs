using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Virtualization;

/// <summary>
/// A datastore used by a host or VM, linked to its configuration item when there is one.
/// </summary>
public class VDataStoreToDisplayDto : BaseDto
{
    public VDataStoreToDisplayDto()
    {
    }

    public VDataStoreToDisplayDto(string name)
    {
        Name = name;
    }

    public string Name { get; set; }
    public Guid? ConfigurationItemId { get; set; }
}
