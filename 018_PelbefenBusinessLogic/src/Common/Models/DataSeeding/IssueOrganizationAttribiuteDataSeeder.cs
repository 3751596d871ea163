/*
 * Updates the existing IssueOrganization system attribute so it is offered on forms and uses the
 * company-list control.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueOrganizationAttribiuteDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var issueOrganizationAttrubiute = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueOrganization);
            // When no attribute has this system code, nothing is edited and nothing is committed.
            if (issueOrganizationAttrubiute != null)
            {
                issueOrganizationAttrubiute.AvailableForForm = true;
                issueOrganizationAttrubiute.ControlType = AttributeControlType.CompanyList;

                await context.AttributeDefinitionDAORepository.EditAsync(issueOrganizationAttrubiute);
                await context.CommitAsync();
            }    
        }
    }
}
