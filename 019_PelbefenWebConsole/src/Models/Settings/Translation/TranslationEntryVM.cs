/*
 * Editable model for one translation text in one language. It shows the language in its short
 * culture form, and its factory creates blank entries for a set of languages.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.Translation
{
    public class TranslationEntryVM
    {
        public Guid Id {get;set;}

        [Required]
        [Display(Name = "Language code")]
        public LanguageCode LanguageCode { get; set; }
        public string LanuageCodeDisplay => LanguageCode.GetCultureStringShort();
		
        [Required]
        [Display(Name = nameof(Text))]
        public string Text { get; set; }

        /// <summary>
        /// Creates one entry with empty Text per code given, with the highest GetPriority first. A
        /// duplicate code in the input gives a duplicate entry.
        /// </summary>
        public static List<TranslationEntryVM> FromLanguageCodes(IEnumerable<LanguageCode> languageCodes)
        {
            return languageCodes.Select(code => new TranslationEntryVM { LanguageCode = code, Text = "" })
                .OrderByDescending(x => x.LanguageCode.GetPriority()).ToList();
        }


    }
}
