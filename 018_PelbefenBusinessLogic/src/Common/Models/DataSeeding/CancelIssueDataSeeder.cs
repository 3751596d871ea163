/*
 * Adds a system date-time attribute for issue cancellation and a HelpDesk event for canceled
 * issues. Each is added only when no record with the same system code or event code is stored yet.
 * The attribute is committed on its own, while the event takes its name from the user's language
 * and is saved by the final commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Dodanie atrybutu i zdarzenia na potrzeby anulowania zgłoszenia
    /// </summary>
    public class CancelIssueDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var attribute = AttributeDefinition.CreateSystem(
                   context.DralaDexId,
                   MHModule.CMDB,
                   BusinessObjectType.AssetCI,
                   AttributeDataType.DateTime,
                   AttributeControlType.DateTime,
                   SystemAttributeCode.IssueCanceledDate,
                   "IssueCanceledDate",
                   "Anulowanie zgłoszenia",
                   "Cancel issue",
                   "Vorgang stornieren",
                   "Cancelar incidencia",
                   "Annuler le ticket",
                   "Hủy yêu cầu",
                   "Incident annuleren",
                   false,
                   true,
                   true,
                   false);

            // The attribute object is built even when it already exists. The check by its system
            // code decides whether it is added, so a second run adds nothing.
            if (!await context.AttributeDefinitionDAORepository.ExistsBySystemCode(attribute.SystemAttributeCode.Value))
            {
                await context.AttributeDefinitionDAORepository.AddAsync(attribute);
                await context.CommitAsync();
            }

            // The event gets a single name, picked by the seeding user's language; any language
            // without its own case gets the English text.
            var name = context.UserLanguage switch
            {
                LanguageCode.EN_US => "Cancel Issue",
                LanguageCode.PL_PL => "Anulowanie zgłoszenia",
                LanguageCode.DE_DE => "Stornierung des Tickets",
                LanguageCode.ES_ES => "Cancelación de la incidencia",
                LanguageCode.FR_FR => "Annulation du ticket",
                LanguageCode.VI_VN => "Hủy yêu cầu",
                LanguageCode.NL_NL => "Ticket annuleren",
                _ => "Cancel Issue",
            };

            EventDefinition issueCanceled = EventDefinition.CreateSystem(context.DralaDexId, EventType.CanceledIssue, MHModule.HelpDesk, BusinessObjectType.Issue, name, "");

            if (!await context.EventDefinitionRepository.ExistsByCode((int)EventType.CanceledIssue))
            {
                await context.EventDefinitionRepository.AddAsync(issueCanceled);
            }

            // This commit is reached on every path and stores the event whenever it was queued.
            await context.CommitAsync();
        }
    }
}
