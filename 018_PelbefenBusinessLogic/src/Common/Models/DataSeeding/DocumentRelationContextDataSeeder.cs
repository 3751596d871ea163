/*
 * Adds two system document relation contexts, each with UserDefined set to false. One is for an
 * organization-to-document relation with the ContractorOrganization code. The other is for a
 * contact-to-document relation with the ContractorOrganizationContact code. Each gets a new Id and
 * the context's DralaDexId, is added through DocumentRelationContextRepository, and all are saved
 * by one CommitAsync after the loop.
 */
using Pelbefen.BusinessLogic.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Shared;
using Pelbefen.Shared.Dashboards;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DocumentRelationContextDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var definitions = new DocumentRelationContext[]
        {
            new DocumentRelationContext()
            {
                // SystemCode takes a value from a different enum for each relation type: the
                // organization entry uses DocumentOrganizationRelationContextCode, the contact
                // entry DocumentContactRelationContextCode.
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                RelationType = DocumentRelationType.OrganizationToDocumentRelation,
                SystemCode = DocumentOrganizationRelationContextCode.ContractorOrganization,
                UserDefined = false,
                Name = "Contractor organization to contact"
            },
            new DocumentRelationContext()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                RelationType = DocumentRelationType.ContactToDocumentRelation,
                SystemCode = DocumentContactRelationContextCode.ContractorOrganizationContact,
                UserDefined = false,
                Name = "Contractor organization contact to contact"
            },
        };

        foreach (var definition in definitions)
        {
            await context.DocumentRelationContextRepository.AddAsync(definition);
        }

        await context.CommitAsync();
    }
}
