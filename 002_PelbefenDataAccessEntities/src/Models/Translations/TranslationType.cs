/*
 * Members carry explicit numbers 0 to 3, so reordering them keeps each value, and UiElement is the
 * default.
 */
namespace Pelbefen.DataAccess.Entities.Models.Translations;

public enum TranslationType
{
    UiElement = 0,
    View = 1,
    Layout = 2,
    NavigationMenu = 3
}
