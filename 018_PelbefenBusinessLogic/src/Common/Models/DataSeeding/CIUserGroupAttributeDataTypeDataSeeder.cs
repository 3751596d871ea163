/*
 * Adds the required CIUserGroup attribute, a single-select reference on CMDB configuration items
 * with labels in four languages, but only when no attribute with that system code exists yet. The
 * definition is built before the lookup and simply dropped when one is found, so repeated runs add
 * it at most once.
 */
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class CIUserGroupAttributeDataTypeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var attribute = AttributeDefinition.CreateSystem(
                dralaDexId: context.DralaDexId,
                module: MHModule.CMDB,
                businessObjectType: BusinessObjectType.ConfigurationItem,
                dataType: AttributeDataType.Reference,
                controlType: AttributeControlType.SingleSelect,
                systemAttributeCode: SystemAttributeCode.CIUserGroup,
                name: "CIUserGroup",
                labelPL: "Grupa użytkowników",
                labelEN: "User group",
                labelDE: "Benutzergruppe",
                labelES: "Grupo de usuarios",
                required: true);

            var attr = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIUserGroup);

            // An existing attribute is left as it is, not updated with the values built above.
            if (attr is null)
            {
                await context.AttributeDefinitionDAORepository.AddAsync(attribute);
                await context.CommitAsync();
            }
        }
    }
}
