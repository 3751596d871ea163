/*
 * Builds what an avatar view needs: a cached PNG image URL when a photo id is given and otherwise
 * none, plus initials derived from the person's names.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Mvc;

namespace Pelbefen.Web.Console.Views.Shared.Components.PersonAvatar
{
    public class PersonAvatarViewComponent : ViewComponent
    {
        public IViewComponentResult Invoke(
            Guid? photoFileResourceId,
            string fullName,
            string firstName = null,
            string lastName = null,
            PersonAvatarSize size = PersonAvatarSize.Medium,
            bool decorative = true)
        {
            // The requested width is twice the displayed size, so a Medium avatar asks for 96
            // pixels (48 × 2). With no photo id the URL is null.
            var imageUrl = photoFileResourceId.HasValue
                ? $"/images/cache/{photoFileResourceId}?format=png&width={GetPixelSize(size) * 2}"
                : null;

            return View(new PersonAvatarVM(
                imageUrl,
                GetInitials(fullName, firstName, lastName),
                fullName,
                size,
                decorative));
        }

        /// <summary>
        /// Any size not listed, Medium included, maps to 48 pixels.
        /// </summary>
        public static int GetPixelSize(PersonAvatarSize size)
            => size switch
            {
                PersonAvatarSize.ExtraSmall => 24,
                PersonAvatarSize.Small => 32,
                PersonAvatarSize.SmallPlus => 40,
                PersonAvatarSize.Large => 104,
                _ => 48
            };

        /// <summary>
        /// Initials from the first and last names take priority. Only when both are blank does it
        /// use the first letters of up to two words of fullName, so "ana maria lopez" gives "AM"
        /// and a null fullName gives an empty string.
        /// </summary>
        public static string GetInitials(string fullName, string firstName = null, string lastName = null)
        {
            var nameParts = new[] { firstName, lastName }
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(x => char.ToUpper(x.Trim()[0]))
                .ToArray();

            var initials = string.Concat(nameParts);

            if (initials.Length > 0)
            {
                return initials;
            }

            var fallbackParts = (fullName ?? string.Empty)
                .Split(' ', StringSplitOptions.RemoveEmptyEntries)
                .Take(2)
                .Select(x => char.ToUpper(x[0]));

            return string.Concat(fallbackParts);
        }
    }
}
