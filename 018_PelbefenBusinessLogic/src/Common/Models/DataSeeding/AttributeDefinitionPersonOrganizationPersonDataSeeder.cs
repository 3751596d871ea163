/*
 * Seeds the CMDB person attribute labelled Organization. It exits if the system code already
 * exists; otherwise it creates a Reference attribute with a single-select control, adds it and
 * commits.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AttributeDefinitionPersonOrganizationPersonDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The lookup is by system code, so the check holds whatever labels an existing definition
        // carries.
        if (await context.AttributeDefinitionDAORepository.ExistsBySystemCode(Shared.SystemAttributeCode.PersonOrganizationPerson))
        {
            return;
        }

        AttributeDefinition attributeDefinition = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.Person, Shared.AttributeDataType.Reference, Shared.AttributeControlType.SingleSelect, Shared.SystemAttributeCode.PersonOrganizationPerson, "PersonOrganizationPerson", "Organizacja", "Organization", "Organisation", "Organización", false, true, true, false);

        await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);
        await context.CommitAsync();
    }
}
