using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeds translations for existing EventDefinitions
    /// Target: EventDefinition table (existing records)
    /// This seeder: Adds Polish translations in Name property
    /// </summary>
    public class EventDefinitionTranslationDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Only acts when the user language is PL. For other languages it does nothing and does not
        /// commit.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            if(context.UserLanguage == LanguageCode.PL_PL)
            {
                // Sprawdź które eventy już istnieją i ustaw tłumaczenia
                // Update existing event definitions with Polish translations
                var eventAssignIssueToUser = (await context.EventDefinitionRepository.GetByCode((int)EventType.AssignedPersonToIssue)).Data.FirstOrDefault();
                // If the event is missing, it is skipped rather than created.
                if (eventAssignIssueToUser != null) 
                    eventAssignIssueToUser.Name = "Przypisanie siebie do zgłoszenia";

                var eventStartTimeRecordingForIssue = (await context.EventDefinitionRepository.GetByCode((int)EventType.StartNewWorklog)).Data.FirstOrDefault();
                if (eventStartTimeRecordingForIssue != null) 
                    eventStartTimeRecordingForIssue.Name = "Rozpoczęcie rejestracji czasu pracy dla zgłoszenia";

                // The renamed rows are saved without an EditAsync call, so this depends on the
                // repository returning tracked entities.
                await context.CommitAsync();
            }
        }
    }
}
