/*
 * Sets AvailableForForm on the attribute definition with system code IssueIssue, then edits and
 * commits it.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueIssueAttributeDefinition_AvalaibleForForm : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var attributeDefinition = await context.AttributeDefinitionDAORepository.GetBySystemCode(Pelbefen.Shared.SystemAttributeCode.IssueIssue);
            // When no definition has that system code, the seeder neither edits nor commits
            // anything.
            if (attributeDefinition != null)
            {
                attributeDefinition.AvailableForForm = true;
                await context.AttributeDefinitionDAORepository.EditAsync(attributeDefinition);
                await context.CommitAsync();
            }
        }
    }
}
