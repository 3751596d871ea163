/*
 * Inline-editing model for one translation text per language. Unlike TranslationEntryVM, its Text
 * is optional and starts empty.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.Translation
{
    public class TranslationInlineEntryVM
    {
        public Guid Id { get; set; }

        [Required]
        [Display(Name = "Language code")]
        public LanguageCode LanguageCode { get; set; }
        public string LanuageCodeDisplay => LanguageCode.GetCultureStringShort();
		
        /// <summary>
        /// Has no Required attribute and defaults to an empty string, so a blank inline entry
        /// passes validation.
        /// </summary>
        [Display(Name = nameof(Text))]
        public string Text { get; set; } = "";

        public static List<TranslationInlineEntryVM> FromLanguageCodes(IEnumerable<LanguageCode> languageCodes)
        {
            // Keeps the input order. This factory applies no priority sort.
            return languageCodes.Select(code => new TranslationInlineEntryVM { LanguageCode = code, Text = "" }).ToList();
        }


    }
}
