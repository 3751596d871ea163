/*
 * Seeds a dictionary of permission action types and a CI relation attribute that refers to it. The
 * dictionary name and its three values are written in the context's UserLanguage only, while the
 * attribute label is given in four languages. The dictionary gets its Id when it is built, so the
 * attribute can point at it before either is stored. Both are then queued, dictionary first, and
 * saved by a single commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Adds dictionary-backed attribute (Action type) for access/permissions management on CI relations.
    /// </summary>
    public class AttributeDefinitionCIRelationPermissionActionTypeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Only EN_US, PL_PL, DE_DE and ES_ES are matched below. For any other user language,
            // the dictionary name and all three value texts keep their initial values.
            var actionTypeLang = context.UserLanguage;
            var defaultLang = LanguageCode.EN_US;
            var plLang = LanguageCode.PL_PL;
            var deLang = LanguageCode.DE_DE;
            var esLang = LanguageCode.ES_ES;

            var actionTypeDictionaryName = "";
            var grant = "";
            var update = "";
            var revoke = "";

            if (actionTypeLang == defaultLang)
            {
                actionTypeDictionaryName = "Action types for permission management";
                grant = "Grant";
                update = "Update";
                revoke = "Revoke";
            }
            else if (actionTypeLang == plLang)
            {
                actionTypeDictionaryName = "Typy akcji dla zarządzania uprawnieniami";
                grant = "Nadaj";
                update = "Aktualizuj";
                revoke = "Odbierz";
            }
            else if (actionTypeLang == deLang)
            {
                actionTypeDictionaryName = "Aktionstypen für die Berechtigungsverwaltung";
                grant = "Gewähren";
                update = "Aktualisieren";
                revoke = "Widerrufen";
            }
            else if (actionTypeLang == esLang)
            {
                actionTypeDictionaryName = "Tipos de acción para la gestión de permisos";
                grant = "Conceder";
                update = "Actualizar";
                revoke = "Revocar";
            }
            // CreateDictionaryDef assigns a new Guid as Id. That Id is read further down to link
            // the attribute, so this call has to run before the link is set.
            var newDictionaryDef = CreateDictionaryDef(context, actionTypeDictionaryName, SystemDictionaryCode.PermissionActionType);
            newDictionaryDef.Values = new List<DictionaryValue>();
            // Value and FullPathValue hold the same text. OrderIndex fixes the sequence Grant 0,
            // Update 1, Revoke 2. SystemValueCode identifies each value whatever language its text
            // is in.
            newDictionaryDef.Values.Add(new DictionaryValue()
            {
                Value = grant,
                FullPathValue = grant,
                SystemValueCode = SystemDictionaryValueCode.PermissionActionType_Grant,
                OrderIndex = 0
            });
            newDictionaryDef.Values.Add(new DictionaryValue()
            {
                Value = update,
                FullPathValue = update,
                SystemValueCode = SystemDictionaryValueCode.PermissionActionType_Update,
                OrderIndex = 1
            });
            newDictionaryDef.Values.Add(new DictionaryValue()
            {
                Value = revoke,
                FullPathValue = revoke,
                SystemValueCode = SystemDictionaryValueCode.PermissionActionType_Revoke,
                OrderIndex = 2
            });
            // Unlike most seeders here, the third boolean flag is false.
            var attribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.CIRelation, AttributeDataType.Reference, AttributeControlType.SingleSelect,
                SystemAttributeCode.CIRelationAccessPermissionsActionType, "CIRelationAccessPermissionsActionType", "Typ akcji uprawnień/dostępów", "Access/permissions action type", "Aktionstyp Zugriff/Berechtigungen", "Tipo de acción de permisos/accesos", false, true, false, false);

            // OrderIndex and ControlOptions are set on the created object, so they replace
            // whatever CreateSystem put there.
            attribute.OrderIndex = 99;
            // The JSON keeps MaxCount at 1, so the single-select control accepts one value; the
            // other option keys are spelled out with their values.
            attribute.ControlOptions = @"{""Content"":null,""MaxLength"":null,""MinLength"":null,""MaxCount"":1,""Icon"":""fa fa-text"",""ItemsSideBySide"":true,""DecimalPoint"":""n0"",""IsUppercase"":false,""IsLowercase"":false}";
            // The link uses the Guid that CreateDictionaryDef generated, not one returned by the
            // repository.
            attribute.DictionaryDefinitionId = newDictionaryDef.Id;
            // The dictionary is queued before the attribute that refers to it, and the commit
            // below saves both together.
            await context.DictionaryDefinitionRepository.AddAsync(newDictionaryDef);
            await context.AttributeDefinitionDAORepository.AddAsync(attribute);

            await context.CommitAsync();

        }

        /// <summary>
        /// Builds only the header: a fresh Id, the context DralaDexId, the name and the system
        /// dictionary code. The caller fills Values afterwards.
        /// </summary>
        private static DictionaryDefinition CreateDictionaryDef(DAOContext context, string name, Guid code)
        {
            return new DictionaryDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                SystemDictionaryCode = code,
            };
        }
    }
}
