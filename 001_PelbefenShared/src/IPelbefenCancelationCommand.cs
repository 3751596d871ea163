/*
 * Default members return empty cancel strings and theme color 1 unless an implementer overrides
 * them.
 */
namespace Pelbefen.Shared
{
    public interface IPelbefenCancelationCommand
    {
        string CancelName { get { return "";} }
        int CancelKendoThemeColor { get { return 1; } }
        string CancelContent { get { return ""; } }
        string CancelEvent { get { return ""; } }
    }
}
