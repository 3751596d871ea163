/*
 * Seeds a PermissionGroup configuration-item type that may hold access relations to ITSystem and
 * DataSet items. It looks up those two types first and writes nothing unless both exist. It then
 * adds, each with its own commit, the new type, its name and description form attributes, and a
 * predefined grid view filtered to that type. After those come a has-access/contains relation type
 * flagged with AccessPermissionType, and two permits with PermissionGroup as parent. Unlike the
 * two target types, the PermissionGroup type itself is created without checking whether one is
 * already stored.
 */
using AssetCIType = Pelbefen.Domain.Entities.AssetManagement.AssetCITypes.AssetCIType;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AssetCITypePermissionGroup : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Both ids are needed only at the end, as the children of the two permits.
        var sytemITCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.ITSystem);
        var dataSetCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.DataSet);

        // Returning here leaves the database untouched, and this seeder never creates the missing
        // types itself.
        if(sytemITCITypeId == null || dataSetCITypeId == null)
        {
            return;
        }
        
        // This Guid is reused as the form attributes' AssetCITypeId, the view's DefaultCode, the
        // filter's only CI type and the parent of both permits.
        AssetCIType permissionGroupCIType = new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            SystemTypeCode = SystemAssetCITypeCode.PermissionGroup,
            Name = Translation.Create(
                "AssetCIType_PermissionGroup_Name",
                "Permission group",
                "Grupa uprawnień",
                "Berechtigungsgruppe",
                "Grupo de permisos"
            ),
            FullPathName = Translation.Create(
                "AssetCIType_PermissionGroup_FullPathName",
                "Permission",
                "Grupa uprawnień",
                "Berechtigungsgruppe",
                "Grupo de permisos"
            ),
            Icon = "fa-duotone fa-keyboard-brightness",
            ParentId = null,
            UserDefined = false,
            AwailableForAssetCI = 1

        };

        await context.AssetCITypesRepository.AddAsync(permissionGroupCIType);
        // Commits the type before the rows that reference it.
        await context.CommitAsync();

        // If either lookup returns null, the !.Value calls below throw InvalidOperationException
        // after the type is already committed.
        var ciNameAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIName);
        var ciDescriptionAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIDescription);

        // The name field takes section 1, position 0 and is required.
        AssetCITypeFormAttribute nameAttribute = new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            AssetCITypeId = permissionGroupCIType.Id,
            AttributeId = ciNameAttributeId!.Value,
            LayoutSectionNumber = 1,
            LayoutOrderIndex = 0,
            AttributeRequired = true,
            Label = "#{AttributeDefinition_CIName_Label}"
        };

        // The description comes at position 1. AttributeRequired is not set, so it keeps the
        // entity's default.
        AssetCITypeFormAttribute aDesc = new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            AssetCITypeId = permissionGroupCIType.Id,
            AttributeId = ciDescriptionAttributeId!.Value,
            LayoutSectionNumber = 1,
            LayoutOrderIndex = 1,
            Label = "#{AttributeDefinition_CIDescription_Label}"
        };






        await context.AssetCITypeFormAttributeRepository.AddAsync(nameAttribute);
        await context.AssetCITypeFormAttributeRepository.AddAsync(aDesc);

        await context.CommitAsync();



        // This view has the same shape as the CI-type views built in the network seeder:
        // predefined, shown to agents, with one layout configuration and one CIDataFilter listing
        // only this type.
        UIViewDefinition permissionGroupView = new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = "Grupa uprawnień template",
            ViewType = UIViewType.Grid,
            ViewCode = HorizonGridKey.GridConfigurationItems,
            DefaultCode = permissionGroupCIType.Id,
            IsDefault = false,
            IsUserDefined = false,
            IsPredefined = true,
            IsAgent = true,
            IsUser = false,
            UIConfigurations =
            [
                new UIConfiguration
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Key = HorizonGridKey.GridConfigurationItems,
                    Value = BaseUIViewData.UIViewConfigurationCITypeDefault
                }
            ],
            UIViewDataFilters =
            [
                new UIViewDataFilter
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Key = "CIDataFilter",
                    Value = new CIDataFilter
                    {
                        CiTypeIds =
                        [
                            permissionGroupCIType.Id
                        ]
                    }.GetFormattedString()
                }
            ]
        };

        await context.UIViewDefinition.AddAsync(permissionGroupView);
        await context.CommitAsync();

        // RELATION TYPES
        CIRelationType hasAccessContainsRelation = new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.Create(
                "CIRelation_Name_Has_Access_Contains",
                "has access",
                "ma dostęp",
                "Zugriff hat",
                "tiene acceso"
            ),
            InverseName = Translation.Create(
                "CIRelation_InverseName_Has_Access_Contains",
                "contains",
                "zawiera się",
                "enthält",
                "contiene"
            ),
            AccessPermissionType = true,
            SystemRelationCode = SystemCIRelationCode.CIRelation_HasAccess_Contains
        };

        // Committed before the permits, which refer to it through an object carrying only its Id.
        await context.CIRelationTypesRepository.AddAsync(hasAccessContainsRelation);
        await context.CommitAsync();

        // Read in the forward direction, the relation says a permission group "has access" to an
        // IT system or data set. The inverse text "contains" is used from the child's side.
        CIRelationPermit permissionGroupToITSystemPermit = new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            ParentCIType = new AssetCIType { Id = permissionGroupCIType.Id },
            ChildCIType = new AssetCIType { Id = sytemITCITypeId.Value },
            RelationType = new CIRelationType { Id = hasAccessContainsRelation.Id }
        };

        CIRelationPermit permissionGroupToDataSetPermit = new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            ParentCIType = new AssetCIType { Id = permissionGroupCIType.Id },
            ChildCIType = new AssetCIType { Id = dataSetCITypeId.Value },
            RelationType = new CIRelationType { Id = hasAccessContainsRelation.Id }
        };

        await context.CIRelationPermitRepository.AddAsync(permissionGroupToITSystemPermit);
        await context.CIRelationPermitRepository.AddAsync(permissionGroupToDataSetPermit);
        // Both permits are saved in this final commit. If it fails, the type, attributes, view and
        // relation type committed earlier stay stored.
        await context.CommitAsync();
    }
}
