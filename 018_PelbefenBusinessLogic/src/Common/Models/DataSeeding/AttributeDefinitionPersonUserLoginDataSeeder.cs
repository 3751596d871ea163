/*
 * Seeds the person user-login attribute definition for the CMDB module once. An existing
 * definition with that system code ends the method; otherwise a Reference attribute with a
 * single-select control is created, added to the repository and committed.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AttributeDefinitionPersonUserLoginDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        if (await context.AttributeDefinitionDAORepository.ExistsBySystemCode(Shared.SystemAttributeCode.PersonUserLogin))
        {
            return;
        }

        // The arguments keep the order used by the other person seeders: context.DralaDexId,
        // module, business object type, data type, control type, system code and name, then four
        // labels and four boolean flags.
        AttributeDefinition attributeDefinition = AttributeDefinition.CreateSystem(
            context.DralaDexId,
            MHModule.CMDB,
            BusinessObjectType.Person,
            Shared.AttributeDataType.Reference,
            Shared.AttributeControlType.SingleSelect,
            Shared.SystemAttributeCode.PersonUserLogin,
            "PersonUserLogin",
            "Login użytkownika",
            "User login",
            "Benutzeranmeldung",
            "Inicio de sesión de usuario",
            false, true, true, false);

        await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);
        await context.CommitAsync();
    }
}
