/*
 * Adds two system Reference attributes with MultiSelect controls for the Software business object
 * in the CMDB module: the "used by" entry and the domain controller entry. Each is added only if
 * no definition with its system code exists yet, and the changes are then committed once.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AttributeDefinitionAgentUsedByDomainControllerDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var attributes = new List<AttributeDefinition>
        {
            AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.CMDB,
                BusinessObjectType.Software,
                AttributeDataType.Reference,
                AttributeControlType.MultiSelect,
                SystemAttributeCode.AgentUsedBy,
                "AgentUsedBy",
                "Używany przez",
                "Used by",
                "Benutzt von",
                "Utilizado por",
                false,
                true,
                true,
                false),
            AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.CMDB,
                BusinessObjectType.Software,
                AttributeDataType.Reference,
                AttributeControlType.MultiSelect,
                SystemAttributeCode.AgentDomainController,
                "AgentDomainController",
                "Kontroler domeny",
                "Domain controller",
                "Domänencontroller",
                "Controlador de dominio",
                false,
                true,
                true,
                false)
        };

        // Each definition is checked and added on its own. If only one code is already present,
        // the other is still added. If both are present, the loop runs two lookups and adds
        // nothing.
        foreach (var attribute in attributes)
        {
            var exists = await context.AttributeDefinitionDAORepository.ExistsBySystemCode(attribute.SystemAttributeCode!.Value);
            if (!exists)
            {
                await context.AttributeDefinitionDAORepository.AddAsync(attribute);
            }
        }

        // CommitAsync runs even when the loop added nothing.
        await context.CommitAsync();
    }
}
