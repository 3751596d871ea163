/*
 * Seeds the person photo attribute definition once per system code. It returns early when the code
 * exists; otherwise it creates an attribute with the Reference data type and the Image control
 * type, adds it to the repository and commits.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AttributeDefinitionPersonImageDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        if (await context.AttributeDefinitionDAORepository.ExistsBySystemCode(Shared.SystemAttributeCode.PersonPhoto))
        {
            return;
        }

        // Unlike the text attributes in the identification and external key seeders, this one
        // pairs the Reference data type with the Image control.
        AttributeDefinition attributeDefinition = AttributeDefinition.CreateSystem
        (
            context.DralaDexId, 
            MHModule.CMDB, 
            BusinessObjectType.Person, 
            Shared.AttributeDataType.Reference, 
            Shared.AttributeControlType.Image, 
            Shared.SystemAttributeCode.PersonPhoto,
            "PersonPhoto",
            "Zdjęcie",
            "Photo",
            "Foto",
            "Foto",
            false, true, true, false);

        await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);
        await context.CommitAsync();
    }
}
