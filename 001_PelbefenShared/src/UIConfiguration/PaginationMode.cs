/*
 * Lists the UI pagination styles, fixed at values 0 to 2.
 */
namespace Pelbefen.Shared.UIConfiguration
{
    public enum PaginationMode
    {
        Full = 0,
        Simple = 1,
        HorizonCustom = 2
    }
}
