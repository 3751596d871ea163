using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Product;

/// <summary>
/// A product as one entry of a pick list: its Id and name in the caller's language.
/// </summary>
public class ProductListInlineDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
