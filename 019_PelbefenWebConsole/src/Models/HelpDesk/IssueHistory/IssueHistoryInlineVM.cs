/*
 * Inline issue history entry. The DTO constructor copies every field one to one, including rule
 * definition data and translated texts. Translate then replaces each of the four text values with
 * the translation service's result. Null values are skipped and left null.
 */
using System;
using System.Threading.Tasks;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.IssueHistory;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueHistory
{
    public class IssueHistoryInlineVM : ObjectHistortInlineVM
    {

        public IssueHistoryInlineVM()
        { }

        /// <summary>
        /// Copies all thirteen DTO fields, including the base history fields and the system
        /// attribute code.
        /// </summary>
        public IssueHistoryInlineVM(IssueHistoryInlineDto dto)
        {
            Id = dto.Id;
            Type = dto.Type;
            Title = dto.Title;
            Subtitle = dto.Subtitle;
            OldValueText = dto.OldValueText;
            NewValueText = dto.NewValueText;
            Date = dto.Date;
            Author = dto.Author;
            RuleDefinitionId = dto.RuleDefinitionId;
            RuleDefinitionName = dto.RuleDefinitionName;
            SystemAttributeCode = dto.SystemAttributeCode;
            OldValueTextTranslated = dto.OldValueTextTranslated;
            NewValueTextTranslated = dto.NewValueTextTranslated;
        }

        public Guid? RuleDefinitionId { get; set; }
        public string RuleDefinitionName { get; set; }
        public string OldValueTextTranslated { get; set; }
        public string NewValueTextTranslated { get; set; }

        /// <summary>
        /// The four calls are awaited one after another, not in parallel. If one throws, the values
        /// before it are already replaced and the ones after it are unchanged. Each result
        /// overwrites its source field, so calling Translate twice sends already-replaced text back
        /// through the service.
        /// </summary>
        public async Task Translate(TranslationService translationService)
        {
            if (OldValueText != null)
            {
                var translated = await translationService.Translate(OldValueText);
                OldValueText = translated;
            }

            if (NewValueText != null)
            {
                var translated = await translationService.Translate(NewValueText);
                NewValueText = translated;
            }

            if (OldValueTextTranslated != null)
            {
                var translated = await translationService.Translate(OldValueTextTranslated);
                OldValueTextTranslated = translated;
            }

            if (NewValueTextTranslated != null)
            {
                var translated = await translationService.Translate(NewValueTextTranslated);
                NewValueTextTranslated = translated;
            }
        }
    }
}
