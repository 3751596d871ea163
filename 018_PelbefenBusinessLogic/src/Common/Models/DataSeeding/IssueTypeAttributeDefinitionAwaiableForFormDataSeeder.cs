/*
 * Makes the existing IssueType system attribute available for forms.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueTypeAttributeDefinitionAwaiableForFormDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var attribute = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueType);
            // If no attribute has this code, nothing is edited or committed.
            if (attribute != null)
            {
                attribute.AvailableForForm = true;
                await context.AttributeDefinitionDAORepository.EditAsync(attribute);
                await context.CommitAsync();
            }
        }
    }
}
