/*
 * Marks the issue assignee person, observer person and observer group attribute definitions as
 * available for forms, calling SetAvailableForForm with true for each system code in turn.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AvailableForFormSetForMissingIssueAttributesDataSeeder: IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await context.AttributeDefinitionDAORepository.SetAvailableForForm(Shared.SystemAttributeCode.IssueAssigneePerson, true);
        await context.AttributeDefinitionDAORepository.SetAvailableForForm(Shared.SystemAttributeCode.IssueObserverPerson, true);
        await context.AttributeDefinitionDAORepository.SetAvailableForForm(Shared.SystemAttributeCode.IssueObserverGroup, true);
    }
}
