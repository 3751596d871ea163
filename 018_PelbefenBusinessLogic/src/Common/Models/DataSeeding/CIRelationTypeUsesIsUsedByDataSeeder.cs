/*
 * Makes sure the IT system, data set and organization CI types exist, then adds a "uses / is used
 * by" relation type and two permits that let an organization be the parent of an IT system and of
 * a data set through that relation. Each type is looked up by its system type code and only
 * created and committed when the lookup returns null. The three nullable ids carry the found or
 * created Id forward, which is what lets the permits at the end read .Value on each of them.
 */
using AssetCIType = Pelbefen.Domain.Entities.AssetManagement.AssetCITypes.AssetCIType;
using System;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Unlike CITypeDataSeeder, this seeder checks for each CI type before adding it, so a type
    /// seeded there is reused here rather than added a second time.
    /// </summary>
    public class CIRelationTypeUsesIsUsedByDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // A lookup by system type code, not by name; a null result means no row with that code
            // exists and sends control into the creation block below.
            var sytemITCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.ITSystem);

            if (!sytemITCITypeId.HasValue)
            {
                // The Id comes from Guid.NewGuid on the client, so it is known before saving; the
                // values match the IT system type that CITypeDataSeeder builds.
                var assetCIType = new AssetCIType
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    SystemTypeCode = SystemAssetCITypeCode.ITSystem,
                    Name = Translation.Create(
                        key: "AssetCIType_ITSystem_Name",
                        en: "IT system",
                        pl: "System informatyczny",
                        de: "IT System",
                        es: "Sistema de TI"),
                    FullPathName = Translation.Create(
                        key: "AssetCIType_Workstation_FullPathName",
                        en: "IT system",
                        pl: "System informatyczny",
                        de: "IT System",
                        es: "Sistema de TI"),
                    Icon = "fad fa-keyboard",
                    ParentId = default,
                    UserDefined = false,
                    AwailableForAssetCI = 1
                };

                await context.AssetCITypesRepository.AddAsync(assetCIType);
                // Committed right away, before the next lookup, so each missing type is saved on
                // its own; a failure later in the method leaves the types saved so far in place.
                await context.CommitAsync();

                // Takes the client-generated Id so the permits can point at the new type without
                // another query.
                sytemITCITypeId = assetCIType.Id;
            }
            // Same find-or-create pattern as above, keyed on the DataSet code.
            var dataSetCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.DataSet);

            if (!dataSetCITypeId.HasValue)
            {
                var assetCIType = new AssetCIType
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    SystemTypeCode = SystemAssetCITypeCode.DataSet,
                    Name = Translation.Create(
                        key: "AssetCIType_DataSet_Name",
                        en: "Data set",
                        pl: "Zbiór danych",
                        de: "Datensatz",
                        es: "Conjunto de datos"),
                    FullPathName = Translation.Create(
                        key: "AssetCIType_DataSet_FullPathName",
                        en: "Data set",
                        pl: "Zbiór danych",
                        de: "Datensatz",
                        es: "Conjunto de datos"),
                    Icon = "fad fa-database",
                    ParentId = default,
                    UserDefined = false,
                    AwailableForAssetCI = 1
                };

                await context.AssetCITypesRepository.AddAsync(assetCIType);
                await context.CommitAsync();

                dataSetCITypeId = assetCIType.Id;
            }

            // Same pattern again for the Organization code; after this block all three ids hold a
            // value.
            var organizationCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Organization);

            if (!organizationCITypeId.HasValue)
            {
                var assetCIType = new AssetCIType
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    SystemTypeCode = SystemAssetCITypeCode.Organization,
                    Name = Translation.Create(
                        key: "AssetCIType_Organization_Name",
                        en: "Organization",
                        pl: "Organizacja",
                        de: "Organisation",
                        es: "Organización"),
                    FullPathName = Translation.Create(
                        key: "AssetCIType_Organization_FullPathName",
                        en: "Organization",
                        pl: "Organizacja",
                        de: "Organisation",
                        es: "Organización"),
                    Icon = "fad " + PelbefenIcon.UserManagement.Organization,
                    ParentId = default,
                    UserDefined = false,
                    AwailableForAssetCI = 1
                };

                await context.AssetCITypesRepository.AddAsync(assetCIType);
                await context.CommitAsync();

                organizationCITypeId = assetCIType.Id;
            }

            // Added without any prior lookup, unlike the three CI types, so every run adds another
            // relation type. Name and InverseName give the two reading directions of the one link,
            // and SystemRelationCode is what marks it as the system uses relation.
            CIRelationType usesIsUsedByRelation = new CIRelationType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.Create(
                    key: "CIRelation_Name_Uses_IsUsedBy_Contains",
                    en: "uses",
                    pl: "używa",
                    de: "Verwendet",
                    es: "usa"),
                InverseName = Translation.Create(
                    key: "CIRelation_InverseName_Uses_IsUsedBy_Contains",
                    en: "is used by",
                    pl: "jest używany przez",
                    de: "wird verwendet von",
                    es: "es utilizado por"),
                AccessPermissionType = true,
                SystemRelationCode = SystemCIRelationCode.CIRelation_Uses_IsUsedBy
            };

            await context.CIRelationTypesRepository.AddAsync(usesIsUsedByRelation);
            // Committed before the permits are built, so the relation type is saved before
            // anything that refers to its Id.
            await context.CommitAsync();

            // Each permit holds a parent type, a child type and the relation type as new objects
            // that carry only an Id. The organization type is the parent in both permits. .Value
            // cannot throw here, because every path above either found the id or assigned it after
            // creating the type.
            var permissionOrganizationToKeyboardPermit = new CIRelationPermit {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                ParentCIType = new AssetCIType { Id = organizationCITypeId.Value },
                ChildCIType = new AssetCIType { Id = sytemITCITypeId.Value },
                RelationType = new CIRelationType { Id = usesIsUsedByRelation.Id }
            };

            var permissionOrganizationToDataSetPermit = new CIRelationPermit
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                ParentCIType = new AssetCIType { Id = organizationCITypeId.Value },
                ChildCIType = new AssetCIType { Id = dataSetCITypeId.Value },
                RelationType = new CIRelationType { Id = usesIsUsedByRelation.Id }
            };

            // Both permits are added first and then saved by the single commit two lines below.
            await context.CIRelationPermitRepository.AddAsync(permissionOrganizationToKeyboardPermit);
            await context.CIRelationPermitRepository.AddAsync(permissionOrganizationToDataSetPermit);
            await context.CommitAsync();
        }
    }
}
