/*
 * Marks the IssueLocationStructure and IssueOrganizationalStructure attribute definitions as
 * available for forms, edits both, and commits once at the end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueLocationStructureIssueOrganizationalStructureAvailableForFormDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Each definition is fetched by its system code and its flag set to true before
            // EditAsync.
            var def1 = await context.AttributeDefinitionDAORepository.GetBySystemCode(Pelbefen.Shared.SystemAttributeCode.IssueLocationStructure);
            def1.AvailableForForm = true;
            await context.AttributeDefinitionDAORepository.EditAsync(def1);

            var def2 = await context.AttributeDefinitionDAORepository.GetBySystemCode(Pelbefen.Shared.SystemAttributeCode.IssueOrganizationalStructure);
            def2.AvailableForForm = true;
            await context.AttributeDefinitionDAORepository.EditAsync(def2);
            // One commit follows both EditAsync calls.
            await context.CommitAsync();
        }
    }
}
