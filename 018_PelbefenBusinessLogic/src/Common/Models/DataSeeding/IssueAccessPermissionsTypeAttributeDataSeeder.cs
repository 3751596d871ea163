/*
 * Seeds the system attribute that selects a permission-management action type from a dictionary.
 * It builds the attribute, looks up the dictionary with the permission action type system code,
 * and adds the attribute only when no attribute with the same system code exists. Because of that
 * check, running it again adds nothing.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
	public class IssueAccessPermissionsTypeAttributeDataSeeder : IDataSeeder
	{
		public async Task SeedDataAsync(DAOContext context)
		{
            // CreateSystem takes the code name, then Polish, English, German and Spanish texts;
            // required is set to true.
            var attribute = AttributeDefinition
                .CreateSystem(context.DralaDexId, Shared.Common.MHModule.None,
                    Shared.Common.BusinessObjectType.None, AttributeDataType.DictionaryValue, AttributeControlType.SingleSelect, SystemAttributeCode.IssueAccessPermissionsType,
                    "IssueAccessPermissionsActionType",
                    "Typy akcji dla zarządzania uprawnieniami",
                    "Action types for permission management",
                    "Aktionstypen für die Berechtigungsverwaltung",
                    "Tipos de acciones para la gestión de permisos", required: true);

            // This is a nullable Guid, so the attribute is saved with a null dictionary link when
            // no dictionary carries this code.
            Guid? accesspermissionActionTypeDictDefId = await context.DictionaryDefinitionRepository.GetDictionaryIdBySystemCode(SystemDictionaryCode.PermissionActionType);

            // The ! assumes that CreateSystem set SystemAttributeCode from the code passed above.
            if (!await context.AttributeDefinitionDAORepository.ExistsBySystemCode(attribute.SystemAttributeCode!.Value))
            {
                attribute.Unique = false;
                attribute.UserDefined = false;
                attribute.DictionaryDefinitionId = accesspermissionActionTypeDictDefId;
			    await context.AttributeDefinitionDAORepository.AddAsync(attribute);
                // The commit happens only inside the branch, so a run that finds the attribute
                // writes nothing.
                await context.CommitAsync();
            }

        }
    }
}
