/*
 * Holds one language's text for a translation, with its language code and the parent Translation's
 * Id and object; the Translation merges create and update these entries.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Web.DTO.Settings.Translation;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Domain.Entities.Translations
{
    public class TranslationEntryDO : BaseModel
    {
        public TranslationEntryDO() : base()
        {
        }

        /// <summary>
        /// Copies Id, Text, LanguageCode and TranslationId; the Translation object stays null.
        /// </summary>
        public static TranslationEntryDO FromDto(TranslationEntryDto dto)
        {
            return new TranslationEntryDO()
            {
                Id = dto.Id,
                Text = dto.Text,
                LanguageCode = dto.LanguageCode,
                TranslationId = dto.TranslationId
            };
        }

        /// <summary>
        /// Sets neither Id nor TranslationId; the owning Translation is not linked here.
        /// </summary>
        public TranslationEntryDO(string text, LanguageCode languageCode)
        {
            Text = text;
            LanguageCode = languageCode;
        }

        /// <summary>
        /// This and Assign below change only Text, so the language code, Id and parent link survive
        /// a merge; returning this allows chaining.
        /// </summary>
        public TranslationEntryDO AssignFromDto(TranslationEntryDto dto)
        {
            Text = dto.Text;
            return this;
        }
        public TranslationEntryDO Assign(TranslationEntryDO updated)
        {
            Text = updated.Text;
            return this;
        }

        public string Text { get; set; }
        public LanguageCode LanguageCode { get; set; }

        public Guid TranslationId { get; set; }
        public Translation Translation { get; set; }
    }
}
