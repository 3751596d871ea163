using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Virtualization.Queries;

/// <summary>
/// Networks, or those connected to one host/VM when VIElementId is set.
/// </summary>
public class GetVNetworkListQuery : BaseListQuery
{
    public Guid? VIElementId { get; set; }
}
