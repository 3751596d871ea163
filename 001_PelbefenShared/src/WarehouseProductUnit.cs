namespace Pelbefen.Shared;

/// <summary>
/// Unit a product is counted in.
/// </summary>
public enum WarehouseProductUnit
{
    A = 0,
}
