/*
 * Adds the HelpDesk event definition for an updated issue due date, tied to the Issue business
 * object, only when its code is not yet stored, and commits it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionUpdatedIssueDueDateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The name map covers six languages: EN_US, PL_PL, DE_DE, ES_ES, FR_FR and VI_VN.
            // GetLocalized picks the entry for the user's language.
            var updatedIssueDueDateName = context.UserLanguage.GetLocalized(new Dictionary<LanguageCode, string>
            {
                { LanguageCode.EN_US, "Updated issue due date" },
                { LanguageCode.PL_PL, "Aktualizacja terminu realizacji zgłoszenia" },
                { LanguageCode.DE_DE, "Aktualisiertes Fälligkeitsdatum des Tickets" },
                { LanguageCode.ES_ES, "Fecha de vencimiento del incidente actualizada" },
                { LanguageCode.FR_FR, "Date d'échéance du ticket mise à jour" },
                { LanguageCode.VI_VN, "Ngày đến hạn của yêu cầu đã được cập nhật" },
            });
            // If the code already exists, nothing is added and no commit is made, so the seeder
            // can run again without effect.
            if (!await context.EventDefinitionRepository.ExistsByCode((int)EventType.UpdatedIssueDueDate))
            {
                await context.EventDefinitionRepository.AddAsync(EventDefinition.CreateSystem(context.DralaDexId, EventType.UpdatedIssueDueDate, MHModule.HelpDesk, BusinessObjectType.Issue, updatedIssueDueDateName, ""));
                await context.CommitAsync();
            }
        }
    }
}
