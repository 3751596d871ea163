/*
 * Adds a HelpDesk issue attribute for issue approval, a reference shown as a single-select
 * control, when its system code is missing. All four boolean flags are false.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionIssueApprovalDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var attribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.HelpDesk, BusinessObjectType.Issue, AttributeDataType.Reference, AttributeControlType.SingleSelect,
                SystemAttributeCode.IssueApproval, "IssueApproval", "Akceptacja zgłoszenia", "Ticket approval", "Genehmigung erteilen", "Aprobación de boletos", false, false, false, false);
            // The definition is built before the check, but it is queued and committed only when
            // the code is absent; otherwise nothing is saved.
            var isAvailable = await context.AttributeDefinitionDAORepository.ExistsBySystemCode(attribute.SystemAttributeCode.Value);

            if (!isAvailable)
            {
                await context.AttributeDefinitionDAORepository.AddAsync(attribute);
                await context.CommitAsync();
            }
        }
    }
}
