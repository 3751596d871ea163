using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Virtualization.Queries;

/// <summary>
/// Datastores, or those used by one host/VM when VIElementId is set.
/// </summary>
public class GetVDataStoreListQuery : BaseListQuery
{
    public Guid? VIElementId { get; set; }
}
