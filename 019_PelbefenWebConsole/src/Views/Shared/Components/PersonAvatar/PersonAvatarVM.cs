/*
 * Immutable data passed from the avatar component to its view.
 */
namespace Pelbefen.Web.Console.Views.Shared.Components.PersonAvatar
{
    public record PersonAvatarVM(
        string ImageUrl,
        string Initials,
        string FullName,
        PersonAvatarSize Size,
        bool Decorative);
}
