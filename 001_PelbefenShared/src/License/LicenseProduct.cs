/*
 * Lists the licensed products, numbered 0 to 3 in declaration order.
 */
namespace Pelbefen.Shared.License
{
    public enum LicenseProduct
    {
        Pelbefen,
        CRU,
        Signalist,
        Authenticator
    }
}
