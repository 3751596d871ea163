/*
 * Adds one system document relation context under the OrganizationToDocumentRelation type, with
 * SystemCode set to DocumentContactRelationContextCode.ContractingOrganizationContact, and saves
 * it with a single CommitAsync.
 */
using Pelbefen.BusinessLogic.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Shared;
using Pelbefen.Shared.Dashboards;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DocumentRelationContextDataSeeder_ContractingOrganizationContact : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var definitions = new DocumentRelationContext[]
        {
            new DocumentRelationContext()
            {
                // Follows the same array-and-loop shape as the other relation context seeders, so
                // entries appended to the array are added one by one and saved by the one commit
                // after the loop.
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                RelationType = DocumentRelationType.OrganizationToDocumentRelation,
                SystemCode = DocumentContactRelationContextCode.ContractingOrganizationContact,
                UserDefined = false,
                Name = "Contracting organization to contact"
            }
        };

        foreach (var definition in definitions)
        {
            await context.DocumentRelationContextRepository.AddAsync(definition);
        }

        await context.CommitAsync();
    }
}
