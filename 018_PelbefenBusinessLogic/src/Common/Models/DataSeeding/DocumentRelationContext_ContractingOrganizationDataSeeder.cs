/*
 * Adds one system relation context for organization-to-document relations, with SystemCode
 * ContractingOrganization, a fresh Id and the context's DralaDexId, and saves it with one
 * CommitAsync.
 */
using Pelbefen.BusinessLogic.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Shared;
using Pelbefen.Shared.Dashboards;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DocumentRelationContext_ContractingOrganizationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var definitions = new DocumentRelationContext[]
        {
            new DocumentRelationContext()
            {
                // Nothing here checks for an existing row with this SystemCode, so each run of the
                // seeder inserts another context with a new Id.
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                RelationType = DocumentRelationType.OrganizationToDocumentRelation,
                SystemCode = DocumentOrganizationRelationContextCode.ContractingOrganization,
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
