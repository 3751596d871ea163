using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Product.Queries;

/// <summary>
/// Pick list of products, optionally of one asset type or limited to the given ids.
/// </summary>
public class GetProductListInlineListQuery : BaseListQuery
{
    public Guid? AssetTypeId { get; set; }
    public List<Guid>? ProductIds { get; set; }
}
