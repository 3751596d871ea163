namespace Pelbefen.Web.Console.Models.Product;

using Pelbefen.Web.DTO.Product;

/// <summary>
/// A product in drop-down lists: id and name.
/// </summary>
public class ProductListInlineVM
{
    public ProductListInlineVM() { }

    public ProductListInlineVM(ProductListInlineDto dto)
    {
        Id = dto.Id;
        Name = dto.Name;
    }

    public Guid Id { get; set; }

    public string Name { get; set; }
}
