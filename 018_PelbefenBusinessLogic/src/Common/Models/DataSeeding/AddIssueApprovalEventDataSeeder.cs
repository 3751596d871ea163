/*
 * Adds four event definitions in module 0, with codes 27, 28, 29 and 53, each named in the
 * context's user language, and commits them together. English, Polish and German each have their
 * own set of four names.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AddIssueApprovalEventDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var userLanguageCode = context.UserLanguage ;
            // The four names are declared without values. Each switch branch assigns all four, so
            // they are definitely assigned before use.
            string name_req, name_acc, name_rej, name_cancel;
            switch (userLanguageCode)
            {
                case LanguageCode.EN_US:
                    name_req = "Adding approval to a ticket";
                    name_acc = "Approving a ticket";
                    name_rej = "Rejecting a ticket";
                    name_cancel = "Canceling approval in a ticket";
                    break;
                case LanguageCode.PL_PL:
                    name_req = "Dodanie akceptacji do zgłoszenia";
                    name_acc = "Akceptacja zgłoszenia";
                    name_rej = "Odrzucenie zgłoszenia";
                    name_cancel = "Anulowanie akceptacji w zgłoszeniu";
                    break;
                case LanguageCode.DE_DE:
                    name_req = "Hinzufügen einer Genehmigung zu einer Ausgabe";
                    name_acc = "Genehmigung einer Ausgabe";
                    name_rej = "Ablehnung einer Ausgabe";
                    name_cancel = "Annullierung einer Genehmigung in einer Ausgabe";
                    break;
                default:
                    // For any other language, one chained assignment gives all four names the same
                    // empty string.
                    name_req = name_acc = name_rej = name_cancel = "";
                    break;
            }

            // Codes 27, 28, 29 and 53 pair in order with the request, accept, reject and cancel
            // names. Each add is awaited before the next starts.
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(27, 0, name_req));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(28, 0, name_acc));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(29, 0, name_rej));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(53, 0, name_cancel));
            // One commit saves all four definitions.
            await context.CommitAsync();

            // The local function captures context for DralaDexId and gives each definition a
            // new Id and an empty description.
            EventDefinition createEventDefinition(int eventCode, int module, string name)
            {
                return new EventDefinition()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Module = module,
                    Code = eventCode,
                    Name = name,
                    Description = ""
                };
            }
        }
    }
}
