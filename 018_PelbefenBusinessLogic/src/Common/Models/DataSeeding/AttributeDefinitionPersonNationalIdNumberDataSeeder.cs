/*
 * Seeds the person national id number attribute definition once. The system-code check ends later
 * runs; on the first run a unique single-line text attribute is created, added and committed.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AttributeDefinitionPersonNationalIdNumberDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        if (await context.AttributeDefinitionDAORepository.ExistsBySystemCode(Shared.SystemAttributeCode.PersonNationalIdNumber))
            return;

        // The English and German label arguments carry the same text.
        AttributeDefinition attributeDefinition = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.Person, Shared.AttributeDataType.String, Shared.AttributeControlType.SingleLineText, Shared.SystemAttributeCode.PersonNationalIdNumber, "PersonNationalIdNumber", "PESEL", "National id number", "National id number", "Número de identificación nacional", true, true, true, false);
        // Unique is set before AddAsync, as in the identification number seeder, so the added
        // definition already carries it.
        attributeDefinition.Unique = true;

        await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);
        await context.CommitAsync();
    }
}
