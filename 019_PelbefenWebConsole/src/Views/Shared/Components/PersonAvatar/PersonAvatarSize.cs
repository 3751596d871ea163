/*
 * Five avatar sizes from ExtraSmall to Large, in ascending order.
 */
namespace Pelbefen.Web.Console.Views.Shared.Components.PersonAvatar;

public enum PersonAvatarSize
{
    ExtraSmall,
    Small,
    SmallPlus,
    Medium,
    Large
}
