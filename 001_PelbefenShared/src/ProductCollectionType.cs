namespace Pelbefen.Shared;

/// <summary>
/// How the products of a collection are offered; products default to 3 (EitherOr).
/// </summary>
public enum ProductCollectionType
{
    EitherOr = 3,
}
