using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models.Core
{
    public class EventDefinitionVM
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Code { get; set; }

        /// <summary>
        /// Looks up the translation by the numeric Code as the key and falls back to Name when
        /// no translation entry is found.
        /// </summary>
        public string GetNameTranslated(IStringLocalizer localizer)
        {
            var localized = localizer[Code.ToString()];
            return localized is { ResourceNotFound: false } ? localized.Value : Name;
        }
        /// <summary>
        /// Overwrites Name, so a second call looks up the same Code again instead of using the
        /// translated text.
        /// </summary>
        public void Translate(IStringLocalizer localizer)
        {
            Name = GetNameTranslated(localizer);
        }
    }
}
