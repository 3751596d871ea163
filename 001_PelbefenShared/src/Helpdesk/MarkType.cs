/*
 * Holds a single mark kind, Favourite, whose value 0 is also the enum's default.
 */
namespace Pelbefen.Shared.Helpdesk
{
    public enum MarkType
    {
        Favourite
    }
}
