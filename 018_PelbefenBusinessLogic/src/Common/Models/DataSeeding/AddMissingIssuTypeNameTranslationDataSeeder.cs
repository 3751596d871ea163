/*
 * Refreshes the name translations of built-in issue types from a hard-coded table covering seven
 * languages. Issue types with a SystemTypeCode are loaded. Each one's NameId translation is
 * fetched with its Entries. The translation, the code and the table go to
 * TranslationHelper.UpdateTranslation. A single commit follows the loop.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AddMissingIssuTypeNameTranslationDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {

            // One row per system issue type code, with every language column filled. The helper
            // picks the row whose SystemCode matches the issue type's code.
            var translations = new List<Translation_EN_PL_DE_ES_FR_VI_NL>
            {
                new()
                {
                    // Rows are matched by code, not by position, so their order in this list does
                    // not matter.
                    SystemCode = IssueTypeCode.Incident,
                    EN = "Incident",
                    PL = "Incydent",
                    DE = "Vorfall",
                    ES = "Incidente",
                    FR = "Incident",
                    VI = "Sự cố hệ thống",
                    NL = "Incident",
                },
                new()
                {
                    SystemCode = IssueTypeCode.Problem,
                    EN = "Problem",
                    PL = "Problem",
                    DE = "Problem",
                    ES = "Problema",
                    FR = "Problème",
                    VI = "Vấn đề",
                    NL = "Probleem",
                },
                new()
                {
                    SystemCode = IssueTypeCode.Reservation,
                    EN = "Reservation",
                    PL = "Rezerwacja",
                    DE = "Reservierung",
                    ES = "Reserva",
                    FR = "Réservation",
                    VI = "Đặt trước",
                    NL = "Reservering",
                },
                new()
                {
                    SystemCode = IssueTypeCode.Request,
                    EN = "Request",
                    PL = "Usługa",
                    DE = "Anfrage",
                    ES = "Solicitud",
                    FR = "Demande",
                    VI = "Yêu cầu",
                    NL = "Verzoek",
                },
                new()
                {
                    SystemCode = IssueTypeCode.Change,
                    EN = "Change",
                    PL = "Zmiana",
                    DE = "Änderung",
                    ES = "Cambio",
                    FR = "Changement",
                    VI = "Thay đổi",
                    NL = "Change",

                },
                new()
                {
                    SystemCode = IssueTypeCode.Task,
                    EN = "Task",
                    PL = "Zadanie",
                    DE = "Aufgabe",
                    ES = "Tarea",
                    FR = "Tâche",
                    VI = "Tác vụ",
                    NL = "Taak",
                },
            };

            // Types without a SystemTypeCode are user-defined and have no row in the table, so
            // they are filtered out before the loop.
            var issueTypes = (await context.IssueTypeRepository.GetAllAsync()).Data.Where(x => x.SystemTypeCode.HasValue);
            foreach (var type in issueTypes)
            {
                // Entries are included so the helper can read and change the per-language texts.
                // Only the name translation is handled, not a full path name.
                var name = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), type.NameId);
                // After the filter above, the value is always present. GetValueOrDefault here just
                // unwraps the nullable.
                await TranslationHelper.UpdateTranslation(context, name, type.SystemTypeCode.GetValueOrDefault(), translations);
            }
            // One commit after all issue types, covering whatever the helper changed.
            await context.CommitAsync();
        }
    }
}
