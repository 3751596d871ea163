using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Product.Queries;

/// <summary>
/// Products with the given ids, as printed on protocols.
/// </summary>
public class GetProductProtocolListQuery : BaseListQuery
{
    public List<Guid> Ids { get; set; }
}
