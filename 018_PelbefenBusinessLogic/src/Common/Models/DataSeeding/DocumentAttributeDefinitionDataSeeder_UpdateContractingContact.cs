/*
 * Switches the existing contracting-organization contact attribute from its seeded SingleSelect
 * control to MultiSelect.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
  internal class DocumentAttributeDefinitionDataSeeder_UpdateContractingContact : IDataSeeder
  {
    public async Task SeedDataAsync(DAOContext context)
    {
      var existingAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.DocumentContractingOrganizationContact);

      // When no definition with that system code exists, nothing is edited or committed. Running
      // this again just sets the same control type.
      if (existingAttribute is not null)
      {
        existingAttribute.ControlType = AttributeControlType.MultiSelect;
        await context.AttributeDefinitionDAORepository.EditAsync(existingAttribute);
        await context.CommitAsync();
      }
    }
  }
}
