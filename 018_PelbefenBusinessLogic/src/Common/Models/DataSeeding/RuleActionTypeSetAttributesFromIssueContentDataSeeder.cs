/*
 * Seeds the help-desk action type that sets attributes from issue content, at sort position 1750.
 * It skips the add when a row with that enum code already exists.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeSetAttributesFromIssueContentDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            int newOrderIndex = 1750;

            // ActionName comes from the enum member's ToString, so it is the member name
            // "SetAttributesFromIssueContent". The entity is built before the existence check and
            // is discarded on the early return.
            var action = RuleActionType.CreateSystem(context.DralaDexId, Shared.RuleActionTypeEnum.SetAttributesFromIssueContent.ToString(), RuleActionTypeEnum.SetAttributesFromIssueContent, MHModule.HelpDesk, BusinessObjectType.Issue, "Set attributes from issue content", "Ustaw atrybuty na podstawie treści zgłoszenia", "Attribute aus dem Inhalt des Tickets setzen", "Establecer atributos a partir del contenido del ticket", newOrderIndex, false);

            if (await context.RuleActionTypeRepository.Exists(RuleActionTypeEnum.SetAttributesFromIssueContent))
            {
                // Returning here also skips CommitAsync.
                return;
            }

            await context.RuleActionTypeRepository.AddAsync(action);

            // save
            await context.CommitAsync();
        }
    }
}
