/*
 * Keeps one translation key with per-language text entries and a system flag. Factories build
 * entries in the fixed order EN_US, PL_PL, DE_DE, ES_ES, FR_FR, VI_VN, NL_NL; the DTO and entity
 * merge methods update entries in place by language code; the text getters return the first entry
 * for a code or null. Entries is the state every method reads, and only the parameterless
 * constructor guarantees it is not null.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Web.DTO.Settings.Translation;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Domain.Entities.Translations
{
    /// <summary>
    /// Class <c>Translation</c> implements multilanguage translations (just a base class holding a key that is searched for all languages)
    /// </summary>
    public class Translation : BaseModel
    {
        public Translation() : base() 
        { 
            // Starting with an empty list lets merges and text lookups run on a fresh instance
            // without a null check.
            Entries = new List<TranslationEntryDO>();   
        }

        /// <summary>
        /// this() first sets an empty list, then the given list replaces it by reference, so later
        /// changes show in the caller's list too; a null argument leaves Entries null.
        /// </summary>
        public Translation(string key, List<TranslationEntryDO> entries) : this()
        {
            Key = key;
            Entries = entries;
        }

        /// <summary>
        /// Copies Id and Key and converts each entry DTO; IsSystem stays false, and dto.Entries
        /// must not be null because ConvertAll is called on it.
        /// </summary>
        public static Translation FromDto(TranslationDto dto)
        {
            return new Translation()
            {
                Id = dto.Id,
                Key = dto.Key,
                Entries = dto.Entries.ConvertAll(TranslationEntryDO.FromDto),
            };
        }

        /// <summary>
        /// Merges by language code: a matching entry gets only its Text updated, an unmatched one
        /// is added, and entries missing from the DTO are kept. Example: existing EN and PL with a
        /// DTO of PL and DE gives EN unchanged, PL updated and DE added. Id and IsSystem are left
        /// as they are.
        /// </summary>
        public Translation AssignFromDto(TranslationDto dto)
        {
            Key = dto.Key;

            foreach (var entryDto in dto.Entries)
            {
                // Only the first entry with this code is updated; if the DTO repeats a code, the
                // second occurrence finds the entry the first one added and overwrites its text.
                var entry = Entries.FirstOrDefault(x => x.LanguageCode == entryDto.LanguageCode);

                if (entry != null)
                {
                    entry.AssignFromDto(entryDto);
                }
                else
                {
                    Entries.Add(TranslationEntryDO.FromDto(entryDto));
                }
            }

            return this;
        }

        /// <summary>
        /// Same merge as AssignFromDto but from another Translation; unmatched entries are added as
        /// the same objects, not copies, and keep their own TranslationId.
        /// </summary>
        public Translation Assign(Translation dto)
        {
            Key = dto.Key;

            foreach (var updated in dto.Entries)
            {
                var entry = Entries.FirstOrDefault(x => x.LanguageCode == updated.LanguageCode);

                if (entry != null)
                {
                    entry.Assign(updated);
                }
                else
                {
                    Entries.Add(updated);
                }

            }

            return this;
        }

        /// <summary>
        /// Produces only EN and PL entries, so TextDe and the other getters return null for it.
        /// </summary>
        [Obsolete("Use method for all languages! EN/PL/DE/ES/FR/VI/NL")]
        public static Translation Create(string key, string en, string pl)
        { 
            return new Translation(key, new ()
            {
                new TranslationEntryDO(en, LanguageCode.EN_US),
                new TranslationEntryDO(pl, LanguageCode.PL_PL)
            });
        }
        /// <summary>
        /// Produces EN, PL and DE entries; the remaining languages get none.
        /// </summary>
        [Obsolete("Use method for all languages! EN/PL/DE/ES/FR/VI/NL")]
        public static Translation Create(string key, string en, string pl, string de)
        { 
            return new Translation(key, new ()
            {
                new TranslationEntryDO(en, LanguageCode.EN_US),
                new TranslationEntryDO(pl, LanguageCode.PL_PL),
                new TranslationEntryDO(de, LanguageCode.DE_DE),
            });
        }
        /// <summary>
        /// Adds ES to the previous overload; FR, VI and NL stay absent.
        /// </summary>
        [Obsolete("Use method for all languages! EN/PL/DE/ES/FR/VI/NL")]
        public static Translation Create(string key, string en, string pl, string de, string es)
        { 
            return new Translation(key, new ()
            {
                new TranslationEntryDO(en, LanguageCode.EN_US),
                new TranslationEntryDO(pl, LanguageCode.PL_PL),
                new TranslationEntryDO(de, LanguageCode.DE_DE),
                new TranslationEntryDO(es, LanguageCode.ES_ES),
            });
        }
        [Obsolete("Use method for all languages! EN/PL/DE/ES/FR/VI/NL")]
        public static Translation Create(string key, string en, string pl, string de, string es, string fr, string vi)
        {
            return new Translation(key, new()
            {
                new TranslationEntryDO(en, LanguageCode.EN_US),
                new TranslationEntryDO(pl, LanguageCode.PL_PL),
                new TranslationEntryDO(de, LanguageCode.DE_DE),
                new TranslationEntryDO(es, LanguageCode.ES_ES),
                new TranslationEntryDO(fr, LanguageCode.FR_FR),
                new TranslationEntryDO(vi, LanguageCode.VI_VN)
            });
        }
        /// <summary>
        /// The full overload: one entry per code, in the same order as the getters below.
        /// </summary>
        public static Translation Create(string key, string en, string pl, string de, string es, string fr, string vi, string nl)
        {
            return new Translation(key, new()
            {
                new TranslationEntryDO(en, LanguageCode.EN_US),
                new TranslationEntryDO(pl, LanguageCode.PL_PL),
                new TranslationEntryDO(de, LanguageCode.DE_DE),
                new TranslationEntryDO(es, LanguageCode.ES_ES),
                new TranslationEntryDO(fr, LanguageCode.FR_FR),
                new TranslationEntryDO(vi, LanguageCode.VI_VN),
                new TranslationEntryDO(nl, LanguageCode.NL_NL)
            });
        }
        /// <summary>
        /// Puts the same text under all seven codes, so every getter returns it until a merge
        /// changes one.
        /// </summary>
        public static Translation Create(string key, string text)
        {
            return new Translation(key, new()
            {
                new TranslationEntryDO(text, LanguageCode.EN_US),
                new TranslationEntryDO(text, LanguageCode.PL_PL),
                new TranslationEntryDO(text, LanguageCode.DE_DE),
                new TranslationEntryDO(text, LanguageCode.ES_ES),
                new TranslationEntryDO(text, LanguageCode.FR_FR),
                new TranslationEntryDO(text, LanguageCode.VI_VN),
                new TranslationEntryDO(text, LanguageCode.NL_NL)
            });
        }
        /// <summary>
        /// Each CreateSystem overload calls the Create overload with the same arguments and then
        /// sets IsSystem; neither sets Id itself.
        /// </summary>
        [Obsolete("Use method for all languages! EN/PL/DE/ES/FR/VI/NL")]
        public static Translation CreateSystem(string key, string en, string pl)
        {
            var t = Create(key, en, pl);
            t.IsSystem = true;
            return t;
        }
        [Obsolete("Use method for all languages! EN/PL/DE/ES/FR/VI/NL")]
        public static Translation CreateSystem(string key, string en, string pl, string de)
        {
            var t = Create(key, en, pl, de);
            t.IsSystem = true;
            return t;
        }
        [Obsolete("Use method for all languages! EN/PL/DE/ES/FR/VI/NL")]
        public static Translation CreateSystem(string key, string en, string pl, string de, string es)
        {
            var t = Create(key, en, pl, de, es);
            t.IsSystem = true;
            return t;
        }
        public static Translation CreateSystem(string key, string en, string pl, string de, string es, string fr, string vi, string nl)
        {
            var t = Create(key, en, pl, de, es, fr, vi,nl);
            t.IsSystem = true;
            return t;
        }
        public static Translation CreateSystem(string key, string text)
        {
            var t = Create(key, text);
            t.IsSystem = true;
            return t;
        }
        /// <summary>
        /// Each getter scans Entries for its code and returns null when no entry matches; a null
        /// Entries throws.
        /// </summary>
        public string? TextEn => Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.EN_US)?.Text;
        public string? TextPl => Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.PL_PL)?.Text;
        public string? TextDe => Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.DE_DE)?.Text;
        public string? TextEs => Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.ES_ES)?.Text;
        public string? TextFr => Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.FR_FR)?.Text;
        public string? TextVi => Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.VI_VN)?.Text;
        public string? TextNl => Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.NL_NL)?.Text;

        /// <summary>
        /// Same lookup for any code, including codes that no factory here creates.
        /// </summary>
        public string? GetText(LanguageCode languageCode)
        { 
            return Entries.FirstOrDefault(x => x.LanguageCode == languageCode)?.Text;
        }

        public string Key { get; set; }
        public bool IsSystem { get; set; }
        public List<TranslationEntryDO> Entries { get; set; }
    }
}
