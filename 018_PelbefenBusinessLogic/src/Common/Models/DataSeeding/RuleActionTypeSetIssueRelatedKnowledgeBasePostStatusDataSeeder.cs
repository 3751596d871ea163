/*
 * Seeds the help-desk action type that sets the status of knowledge-base posts related to an
 * issue, at sort position 6000. A local CreateAction builds the entity directly, including its
 * BusinessObject. The seeder adds and commits it without first checking for an existing row.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeSetIssueRelatedKnowledgeBasePostStatusDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            string nameEn = "Set related knowledge base post status";
            string namePl = "Ustaw status powiązanych artykułów bazy wiedzy";
            string nameDe = "Status des zugehörigen Wissensdatenbank-Artikels festlegen";
            string nameEs = "Establecer el estado de la entrada relacionada de la base de conocimientos";
            // The literal code 143 yields the translation key "RuleActionType_Name_143". Issue is
            // passed as the business object and stored as its int value.
            var action = CreateAction("SetIssueRelatedKnowledgeBasePostState", 143, MHModule.HelpDesk, BusinessObjectType.Issue, nameEn, namePl, nameDe, nameEs, 6000, false);

            await context.RuleActionTypeRepository.AddAsync(action);

            // save
            await context.CommitAsync();

            // Takes a BusinessObjectType parameter and stores it as an int through a cast. Each
            // call creates a new Guid and reads DralaDexId from the captured context.
            RuleActionType CreateAction(string name, int code, MHModule module, BusinessObjectType bo, string en, string pl, string de, string es, decimal orderIndex, bool hidden)
            {
                return new RuleActionType
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    ActionName = name,
                    ActionCode = code,
                    Module = module,
                    BusinessObject = (int)bo,
                    OrderIndex = orderIndex,
                    Hidden = hidden,
                    Name = Translation.CreateSystem("RuleActionType_Name_" + code, en, pl, de, es),
                };
            }
        }
    }
}
