namespace Pelbefen.Shared;

/// <summary>
/// Sales status of a product.
/// </summary>
public enum ProductStatus
{
    InStock = 0,
    OutOfStock = 1,
    Unpublished = 2,
    Discontinued = 3,
}
