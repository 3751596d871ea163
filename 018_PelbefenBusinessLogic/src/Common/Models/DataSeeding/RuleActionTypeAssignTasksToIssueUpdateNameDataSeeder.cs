/*
 * Changes the display name of the rule action type with action code 32 instead of inserting
 * anything. It asks the repository for the translation Id linked to that code and loads that
 * translation with its Entries. It then rewrites the English, Polish and German texts to describe
 * assigning a To Do task list to a ticket, saves the edited translation through EditAsync, and
 * commits.
 */
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeAssignTasksToIssueUpdateNameDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // We must first find if exists RuleActionTypeEnum code = 32

            Guid? nameTranslationRecordIdHolder = await context.RuleActionTypeRepository.GetTranslationNameIdByActionCode(32);
            // If no matching action type exists there is nothing to rename, so the method returns
            // before any loading, editing or committing.
            if (!nameTranslationRecordIdHolder.HasValue)
            {
                return;
            }

            // Now load translation

            Translation issueHistoryActionTypeNameTranslation = (await context.TranslationRepository.GetAsync(id:nameTranslationRecordIdHolder.Value, dataQuery:new DataQuery().AddWith("Entries")));

            // Entries in languages other than EN_US, PL_PL and DE_DE keep their current text.
            foreach (var translationEntries in issueHistoryActionTypeNameTranslation.Entries)
            {
                if (translationEntries.LanguageCode == LanguageCode.EN_US)
                {
                    translationEntries.Text = "Assign a task list (To Do) to a ticket";
                }
                else if (translationEntries.LanguageCode == LanguageCode.PL_PL)
                {
                    translationEntries.Text = "Przypisz listę zadań (To Do) do zgłoszenia";
                }
                else if (translationEntries.LanguageCode == LanguageCode.DE_DE)
                {
                    translationEntries.Text = "Einem Ticket eine Aufgabenliste (To Do) zuweisen";
                }
            }

            await context.TranslationRepository.EditAsync(issueHistoryActionTypeNameTranslation);

            await context.CommitAsync();
        }
    }
}
