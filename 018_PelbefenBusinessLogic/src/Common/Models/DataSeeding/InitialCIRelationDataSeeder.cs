/*
 * Seeds the configuration item relation setup for the current DralaDexId: two relation types, four
 * permits linking the Person asset CI type to the ITSystem and DataSet types, and six rule action
 * definitions that create, remove or update the "has access" relation. The method picks display
 * names for the rule actions from context.UserLanguage, then adds the two relation types. It looks
 * up the three asset CI types by system code and builds the permits and rule parameters from the
 * new relation type Ids and the looked-up type Ids. Every entity gets a fresh Guid and
 * context.DralaDexId, and one CommitAsync follows all twelve adds. The asset CI types must already
 * be stored before this runs, because their Ids are read directly.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Data seeder responsible for initializing the database with essential CI relation types and relation permits.
    /// </summary>
    public class InitialCIRelationDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Seeds the database with predefined CI relation types (e.g., has access, manages) and their permitted mappings.
        /// Also provisions standard rule action definitions used for automated relation management.
        /// </summary>
        /// <param name="context">The database context used for data access.</param>
        /// <returns>A task representing the asynchronous seeding operation.</returns>
        public async Task SeedDataAsync(DAOContext context)
        {
            LanguageCode language = context.UserLanguage;
            // The six rule action names start as empty strings, and only the four languages tested
            // below replace them. Any other UserLanguage leaves all six names empty.
            string transl1 = "";
            string transl2 = "";
            string transl3 = "";
            string transl4 = "";
            string transl5 = "";
            string transl6 = "";

            // Each branch fills the names in the same pattern: 1 and 2 are create, 3 and 4 remove,
            // 5 and 6 update. Odd numbers name the information system target and even numbers the
            // data collection target. r1 to r6 below use them in that order, so the numbering and
            // the targets must stay aligned.
            if (language == LanguageCode.EN_US)
            {
                transl1 = "Create CI relationship 'Person has access to Information System'"; transl2 = "Create CI relationship 'Person has access to Data Collection'";
                transl3 = "Remove CI relationship 'Person has access to Information System'"; transl4 = "Remove CI relationship 'Person has access to Data Collection'";
                transl5 = "Update CI relationship 'Person has access to Information System'"; transl6 = "Update CI relationship 'Person has access to Data Collection'";
            }
            else if (language == LanguageCode.PL_PL)
            {
                transl1 = "Utwórz relację CI 'Osoba ma dostęp do Systemu Informatycznego'"; transl2 = "Utwórz relację CI 'Osoba ma dostęp do Zbiory Danych'";
                transl3 = "Usuń relację CI 'Osoba ma dostęp do Systemu Informatycznego'"; transl4 = "Usuń  relację CI 'Osoba ma dostęp do Zbiory Danych'";
                transl5 = "Aktualizuj relację CI 'Osoba ma dostęp do Systemu Informatycznego'"; transl6 = "Aktualizuj relację CI 'Osoba ma dostęp do Zbiory Danych'";
            }
            else if (language == LanguageCode.DE_DE)
            {
                transl1 = "Erstellen Sie eine CI-Beziehung 'Person hat Zugriff auf das Informationssystem'"; transl2 = "Erstellen Sie eine CI-Beziehung 'Person hat Zugriff auf die Datensammlung'";
                transl3 = "Entfernen Sie die CI-Beziehung 'Person hat Zugriff auf das Informationssystem'"; transl4 = "Entfernen Sie die CI-Beziehung 'Person hat Zugriff auf die Datensammlung'";
                transl5 = "Aktualisieren Sie die CI-Beziehung 'Person hat Zugriff auf das Informationssystem'"; transl6 = "Aktualisieren Sie die CI-Beziehung 'Person hat Zugriff auf die Datensammlung'";
            }
            else if (language == LanguageCode.ES_ES)
            {
                transl1 = "Crear relación CI 'La persona tiene acceso al Sistema de Información'"; transl2 = "Crear relación CI 'La persona tiene acceso a la Recolección de Datos'";
                transl3 = "Eliminar relación CI 'La persona tiene acceso al Sistema de Información'"; transl4 = "Eliminar relación CI 'La persona tiene acceso a la Recolección de Datos'";
                transl5 = "Actualizar relación CI 'La persona tiene acceso al Sistema de Información'"; transl6 = "Actualizar relación CI 'La persona tiene acceso a la Recolección de Datos'";
            }

            // Name and InverseName list their texts in English, Polish, German and Spanish order,
            // matching the languages handled above. The Id is a new Guid on every run, so
            // SystemRelationCode, not Id, is what stays the same for this type across seeded
            // databases.
            CIRelationType hasAccess = new CIRelationType()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.Create("CIRelation_Name_Has_Access", "has access", "ma dostęp", "Zugriff hat ", "tiene acceso"),
                InverseName = Translation.Create("CIRelation_InverseName_Has_Access", "is used by", "jest używany przez", "wird verwendet von", "es utilizado por"),
                AccessPermissionType = true,
                SystemRelationCode = SystemCIRelationCode.CIRelation_HasAccess_IsUsedBy
            };
            // hasAccess.Id is reused by two permits and by the parameters of all six rule actions,
            // so this object must exist before any of them is built.
            await context.CIRelationTypesRepository.AddAsync(hasAccess);

            // manages is referenced only by the permits p2itM and p2dM. None of the rule action
            // parameters point at it.
            CIRelationType manages = new CIRelationType()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.Create("CIRelation_Name_Manages", "manages ", "zarządza ", "verwaltet", "gestiona"),
                InverseName = Translation.Create("CIRelation_InverseName_Manages", "is managed by", "jest zarządzany przez", "wird verwaltet von", "es gestionado por"),
                AccessPermissionType = true,
                SystemRelationCode = SystemCIRelationCode.CIRelation_Manages_IsManagedBy
            };
            await context.CIRelationTypesRepository.AddAsync(manages);

            // Each lookup takes the first type with the given system code, and FirstOrDefault
            // gives null when there is none. The later reads of personType.Id, itSystem.Id and
            // dataSet.Id therefore need all three types to be seeded beforehand.
            var personType = (await context.AssetCITypesRepository.GetBySystemTypeCodeAsync(SystemAssetCITypeCode.Person)).Data.FirstOrDefault();
            var itSystem = (await context.AssetCITypesRepository.GetBySystemTypeCodeAsync(SystemAssetCITypeCode.ITSystem)).Data.FirstOrDefault();
            var dataSet = (await context.AssetCITypesRepository.GetBySystemTypeCodeAsync(SystemAssetCITypeCode.DataSet)).Data.FirstOrDefault();

            // Each permit allows one relation type from a Person parent to one child CI type. The
            // four permits cover both relation types against both ITSystem and DataSet children:
            // has access and manages for each child.
            var p2itH = new Domain.Entities.CMDB.Relations.CIRelationPermit()
            { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, ParentCIType = personType, ChildCIType = itSystem, RelationType = hasAccess };
            // Permits hold the type entities themselves through ParentCIType, ChildCIType and
            // RelationType, not their Ids.
            await context.CIRelationPermitRepository.AddAsync(p2itH);

            var p2itM = new Domain.Entities.CMDB.Relations.CIRelationPermit() 
            { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, ParentCIType = personType, ChildCIType = itSystem, RelationType = manages };
            await context.CIRelationPermitRepository.AddAsync(p2itM);

            var p2dH = new Domain.Entities.CMDB.Relations.CIRelationPermit() 
            { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, ParentCIType = personType, ChildCIType = dataSet, RelationType = hasAccess };
            await context.CIRelationPermitRepository.AddAsync(p2dH);

            var p2dM = new Domain.Entities.CMDB.Relations.CIRelationPermit() 
            { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, ParentCIType = personType, ChildCIType = dataSet, RelationType = manages };
            await context.CIRelationPermitRepository.AddAsync(p2dM);

            // Parameters is a JSON string serialized from an anonymous object, so the property
            // names become the stored JSON keys and renaming one changes what is stored. For r1,
            // the JSON holds hasAccess.Id under PersonTypeForCreateCIRelation, personType.Id under
            // NTUserCIType and itSystem.Id under ITSystemCIType. userDomains is written as an
            // empty array and ifNTUloginMatch as false.
            RuleActionDefinition r1 = new RuleActionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = transl1,
                Module = 0,
                ActionCode = 28,
                Parameters = JsonConvert.SerializeObject(new
                {
                    PersonTypeForCreateCIRelation = hasAccess.Id,
                    NTUserCIType = personType.Id,
                    ITSystemCIType = itSystem.Id,
                    PersonRelationTypeParam = "IssueReporter",
                    ITSystemRelationTypeParam = "IssueCIs",
                    userDomains = new string[] { },
                    ifNTUloginMatch = false
                }),
                SystemActionCode = SystemRuleActionCode.CreatePersonSystemITHasAccessCIRelation
            };
            // Module is 0 for every definition here. The two create definitions share ActionCode
            // 28 and differ in their SystemActionCode.
            await context.RuleActionDefinitionRepository.AddAsync(r1);

            // r2 differs from r1 only in its name, its SystemActionCode and ITSystemCIType. That
            // key holds dataSet.Id here even though its name says IT system.
            RuleActionDefinition r2 = new RuleActionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = transl2,
                Module = 0,
                ActionCode = 28,
                Parameters = JsonConvert.SerializeObject(new
                {
                    PersonTypeForCreateCIRelation = hasAccess.Id,
                    NTUserCIType = personType.Id,
                    ITSystemCIType = dataSet.Id,
                    PersonRelationTypeParam = "IssueReporter",
                    ITSystemRelationTypeParam = "IssueCIs",
                    userDomains = new string[] { },
                    ifNTUloginMatch = false
                }),
                SystemActionCode = SystemRuleActionCode.CreatePersonDataStoreHasAccessCIRelation
            };
            await context.RuleActionDefinitionRepository.AddAsync(r2);


            // Both remove definitions share ActionCode 46 and keep the same parameter shape. This
            // includes the PersonTypeForCreateCIRelation key, which still carries hasAccess.Id.
            RuleActionDefinition r3 = new RuleActionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = transl3,
                Module = 0,
                ActionCode = 46,
                Parameters = JsonConvert.SerializeObject(new
                {
                    PersonTypeForCreateCIRelation = hasAccess.Id,
                    NTUserCIType = personType.Id,
                    ITSystemCIType = itSystem.Id,
                    PersonRelationTypeParam = "IssueReporter",
                    ITSystemRelationTypeParam = "IssueCIs",
                    userDomains = new string[] { },
                    ifNTUloginMatch = false
                }),
                SystemActionCode = SystemRuleActionCode.RemovePersonSystemITHasAccessCIRelation
            };
            await context.RuleActionDefinitionRepository.AddAsync(r3);

            // r4 mirrors r3, with dataSet.Id in place of itSystem.Id and the data store remove
            // code as SystemActionCode.
            RuleActionDefinition r4 = new RuleActionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = transl4,
                Module = 0,
                ActionCode = 46,
                Parameters = JsonConvert.SerializeObject(new
                {
                    PersonTypeForCreateCIRelation = hasAccess.Id,
                    NTUserCIType = personType.Id,
                    ITSystemCIType = dataSet.Id,
                    PersonRelationTypeParam = "IssueReporter",
                    ITSystemRelationTypeParam = "IssueCIs",
                    userDomains = new string[] { },
                    ifNTUloginMatch = false
                }),
                SystemActionCode = SystemRuleActionCode.RemovePersonDataStoreHasAccessCIRelation
            };
            await context.RuleActionDefinitionRepository.AddAsync(r4);


            // Both update definitions share ActionCode 47. r5 targets itSystem and r6 targets
            // dataSet, following the same pattern as the create and remove pairs.
            RuleActionDefinition r5 = new RuleActionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = transl5,
                Module = 0,
                ActionCode = 47,
                Parameters = JsonConvert.SerializeObject(new
                {
                    PersonTypeForCreateCIRelation = hasAccess.Id,
                    NTUserCIType = personType.Id,
                    ITSystemCIType = itSystem.Id,
                    PersonRelationTypeParam = "IssueReporter",
                    ITSystemRelationTypeParam = "IssueCIs",
                    userDomains = new string[] { },
                    ifNTUloginMatch = false
                }),
                SystemActionCode = SystemRuleActionCode.UpdatePersonSystemITHasAccessCIRelation
            };
            await context.RuleActionDefinitionRepository.AddAsync(r5);

            // r6 closes the set of six: each of create, remove and update now has one definition
            // for the information system target and one for the data set target.
            RuleActionDefinition r6 = new RuleActionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = transl6,
                Module = 0,
                ActionCode = 47,
                Parameters = JsonConvert.SerializeObject(new
                {
                    PersonTypeForCreateCIRelation = hasAccess.Id,
                    NTUserCIType = personType.Id,
                    ITSystemCIType = dataSet.Id,
                    PersonRelationTypeParam = "IssueReporter",
                    ITSystemRelationTypeParam = "IssueCIs",
                    userDomains = new string[] { },
                    ifNTUloginMatch = false
                }),
                SystemActionCode = SystemRuleActionCode.UpdatePersonDataStoreHasAccessCIRelation
            };
            await context.RuleActionDefinitionRepository.AddAsync(r6);
            // Commit runs once, after all twelve AddAsync calls. If any lookup, serialization or
            // add throws before this line, the method never reaches the commit.
            await context.CommitAsync();
        }
    }
}
