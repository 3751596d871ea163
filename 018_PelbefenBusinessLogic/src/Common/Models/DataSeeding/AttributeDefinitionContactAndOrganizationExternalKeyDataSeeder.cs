/*
 * Adds an external-key attribute to two Structures business objects, contacts and organizations.
 * Both are single-line text. Both definitions are built first, then each is checked by its own
 * system code, and only missing ones are queued. One commit then saves whatever was added. A run
 * in which both already exist still commits, with nothing queued.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionContactAndOrganizationExternalKeyDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The 2 is only the list's starting capacity; the initializer adds the two
            // definitions.
            var attributes = new List<AttributeDefinition>(2)
            {
                // Business partner (contact)
                AttributeDefinition.CreateSystem(
                    context.DralaDexId,
                    MHModule.Structures,
                    BusinessObjectType.Contact,
                    AttributeDataType.String,
                    AttributeControlType.SingleLineText,
                    SystemAttributeCode.ContactExternalKey,
                    "ContactExternalKey",
                    "Klucz zewnętrzny", "External key", "Externer Schlüssel", "Clave externa", false, true, true, false),
                // Business partner (organization)
                AttributeDefinition.CreateSystem(
                    context.DralaDexId,
                    MHModule.Structures,
                    BusinessObjectType.Organization,
                    AttributeDataType.String,
                    AttributeControlType.SingleLineText,
                    SystemAttributeCode.OrganizationExternalKey,
                    "OrganizationExternalKey",
                    "Klucz zewnętrzny", "External key", "Externer Schlüssel", "Clave externa", false, true, true, false)
            };

            foreach (var attribute in attributes)
            {
                // The ! operator asserts that CreateSystem filled in SystemAttributeCode; Value
                // then unwraps the Guid for the existence check.
                var isAvailable = await context.AttributeDefinitionDAORepository.ExistsBySystemCode(attribute.SystemAttributeCode!.Value);

                if (!isAvailable)
                {
                    // These flags are set after creation, so they replace the values CreateSystem
                    // gave. Each external key is unique and not user defined.
                    attribute.Unique = true;
                    attribute.UserDefined = false;
                    await context.AttributeDefinitionDAORepository.AddAsync(attribute);
                }
            }
            await context.CommitAsync();
        }
    }
}
