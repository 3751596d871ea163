/*
 * Registers one system rule action type for the HelpDesk module, bound to issues, that offers
 * generating a protocol for a person related to an issue, with names in four languages; it is
 * added through the rule action type repository and committed in the same call.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Action rule action type data seeder, adding post-action "GenerateIssueRelatedPersonProtocol".
    /// </summary>
    public class GenerateIssueRelatedPersonProtocolActionRuleActionTypeDataSeeder : IDataSeeder
    {
        /// <inheritdoc />
        public async Task SeedDataAsync(DAOContext context)
        {
            // Built through the CreateSystem factory with the context's DralaDexId; orderIndex
            // 3650 sets its sort position among action types, and hidden: false keeps it shown.
            var generateIssueRelatedPersonProtocolActionDefinition = RuleActionType.CreateSystem(
                dralaDexId: context.DralaDexId,
                actName: "GenerateIssueRelatedPersonProtocol",
                actCode: RuleActionTypeEnum.GenerateIssueRelatedPersonProtocol,
                module: Shared.Common.MHModule.HelpDesk,
                businessObject: Shared.Common.BusinessObjectType.Issue,
                nameEn: "Generate issue related person protocol",
                namePl: "Wygeneruj protokół osoby powiązanej ze zgłoszeniem",
                nameDe: "Protokoll für die mit dem Vorgang verknüpfte Person erstellen",
                nameEs: "Generar protocolo de la persona relacionada con el ticket",
                orderIndex: 3650,
                hidden: false
            );

            await context.RuleActionTypeRepository.AddAsync(generateIssueRelatedPersonProtocolActionDefinition);
            await context.CommitAsync();
        }
    }
}
