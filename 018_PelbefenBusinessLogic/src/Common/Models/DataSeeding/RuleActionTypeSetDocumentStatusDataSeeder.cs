/*
 * Seeds the document-management action type that sets a document status, bound to the Document
 * business object.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeSetDocumentStatusDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Places the new type after the existing ones: the repository's last order index plus
            // 1000. A last index of 6500 gives 7500. No existence check runs, so the add is
            // unconditional.
            decimal newOrderIndex = await context.RuleActionTypeRepository.GetLastOrderIndex();
            newOrderIndex += 1000;

            // nameof yields the compile-time member name as ActionName.
            var action = RuleActionType.CreateSystem(context.DralaDexId, nameof(Shared.RuleActionTypeEnum.SetDocumentStatus), RuleActionTypeEnum.SetDocumentStatus, MHModule.DocumentManagement, BusinessObjectType.Document, "Set document status", "Ustaw status dokumentu", "Dokumentstatus festlegen", "Establecer estado del documento", newOrderIndex, false);

            await context.RuleActionTypeRepository.AddAsync(action);

            // save
            await context.CommitAsync();
        }
    }
}
