/*
 * Moves the contracting-organization attribute to MultiSelect. It then copies each document's
 * ContractingOrganizationId into a DocumentRelation under the contracting-organization relation
 * context, and commits everything once at the end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
  public class DocumentAttributeDefinition_ContractingOrganizationMultiselectDataSeeder : IDataSeeder
  {
    public async Task SeedDataAsync(DAOContext context)
    {
      var existingAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.DocumentContractingOrganization);

      if (existingAttribute is not null)
      {
        existingAttribute.ControlType = AttributeControlType.MultiSelect;
      }

      await context.AttributeDefinitionDAORepository.EditAsync(existingAttribute);

      DataAccessResult<DocumentRelationContext>? dataAccessResult = await context.DocumentRelationContextRepository.GetBySystemCodeAsync(DocumentOrganizationRelationContextCode.ContractingOrganization);
      // Only the first relation context returned for that code is used, and it is shared by every
      // relation created below.
      var relationContext = dataAccessResult.Data.FirstOrDefault();

      // An empty DataQuery is passed, so the repository method alone decides which documents come
      // back. Each returned document yields exactly one relation.
      List<Document> documents = (await context.DocumentRepository.GetAllAssociatedWithContractingOrganizationIdAsync(new DataQuery())).Data;
      foreach (Document document in documents)
      {
        // create DocumentRelation for existing documents
        var relation = new DocumentRelation
        {
          Id = Guid.NewGuid(),
          DocumentId = document.Id,
          OrganizationId = document.ContractingOrganizationId,
          CreatedDate = DateTime.Now,
          DocumentRelationContextId = relationContext.Id
        };
        // The document itself is not edited; a new relation record pointing at the same
        // organization is added alongside it.
        await context.DocumentRelationRepository.AddAsync(relation);

      }

      await context.CommitAsync();
    }
  }
}
