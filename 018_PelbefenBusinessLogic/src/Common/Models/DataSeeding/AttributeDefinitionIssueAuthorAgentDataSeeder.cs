/*
 * Adds a HelpDesk issue reference attribute for the agent who authored the issue, shown as a
 * single-select control. It is queued and committed with no prior existence check.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionIssueAuthorAgentDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var attribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.HelpDesk, BusinessObjectType.Issue, AttributeDataType.Reference, AttributeControlType.SingleSelect,
                SystemAttributeCode.IssueAuthorAgent, "IssueAuthorAgent", "Autor - Agent", "Author agent", "Autor - agent", "Agente autor", false, true, true, false);

            await context.AttributeDefinitionDAORepository.AddAsync(attribute);
            await context.CommitAsync();
        }
    }
}
