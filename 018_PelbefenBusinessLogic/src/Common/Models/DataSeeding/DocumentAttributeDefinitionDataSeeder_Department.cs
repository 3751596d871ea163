/*
 * Adds one more system attribute for documents, a DictionaryValue single-select department
 * attribute, and commits it. It uses the same module, business-object type and flag values as the
 * attributes in DocumentAttributeDefinitionDataSeeder.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
  public class DocumentAttributeDefinitionDataSeeder_Department : IDataSeeder
  {
    public async Task SeedDataAsync(DAOContext context)
    {
      var attributeDefinition = AttributeDefinition.CreateSystem(
           context.DralaDexId,
           MHModule.DocumentManagement,
           BusinessObjectType.Document,
           AttributeDataType.DictionaryValue,
           AttributeControlType.SingleSelect,
           SystemAttributeCode.DocumentDepartment,
           "DocumentDepartment",
           "Dział",
           "Department",
           "Abteilung",
           "Departamento",
           false,
           true,
           true,
           false);

      // Added and committed on its own. No dictionary is created or linked here, and no check is
      // made for an existing DocumentDepartment definition.
      await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);
      await context.CommitAsync();
    }
  }
}
