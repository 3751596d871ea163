/*
 * Seeds the configuration-item types VMHost, VirtualMachine, Network, Datastore and Cluster for
 * the context's DralaDexId. It then gives Network, Datastore and Cluster name and description form
 * attributes and a grid view, and adds two relation types with four permits. Each of the five
 * types is looked up by system code and is built and committed only when missing, so every later
 * step has an id to take .Value from. The form attributes, relation types, permits and views are
 * added without any such lookup. Every entity comes from a static factory that stamps a new Guid
 * and the context's DralaDexId, and the work is committed in stages: types, then form attributes,
 * then relations with permits, then views.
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

public class AssetCITypeNetworkDatastoreClusterDataSeeder : IDataSeeder
{
    /// <summary>
    /// All five type ids must be resolved before anything else, because every later step
    /// dereferences them with .Value.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        var vmHostCITypeId =
            await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.VMHost);

        // A null id means no type with this system code is stored yet. The new type's Guid is
        // generated in CreateNewCIType, so its Id is known as soon as it is built.
        if (vmHostCITypeId == null)
        {
            // Create new VMHost cit type
            AssetCIType vmHost = CreateNewCIType(
                SystemAssetCITypeCode.VMHost,
                "VMHost",
                "VM Host",
                "VM Host",
                "VM-Host",
                "Host de máquinas virtuales",
                "fa-duotone fa-server",
                ref context);

            await context.AssetCITypesRepository.AddAsync(vmHost);
            // Commits the new type before the next lookup and before any attribute, permit or view
            // refers to it.
            await context.CommitAsync();

            // Takes the Guid assigned in CreateNewCIType, so the nullable id is non-null from here
            // on.
            vmHostCITypeId = vmHost.Id;
        }

        var virtualMachineCITypeId =
            await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.VirtualMachine);

        if (virtualMachineCITypeId == null)
        {
            // Create new VirtualMachine cit type
            AssetCIType vmHost = CreateNewCIType(
                SystemAssetCITypeCode.VirtualMachine,
                "VirtualMachine",
                "Virtual machine",
                "Maszyna wirtualna",
                "Virtuelle Maschine",
                "Máquina virtual",
                "fa-sharp fa-solid fa-computer-classic",
                ref context);

            await context.AssetCITypesRepository.AddAsync(vmHost);
            await context.CommitAsync();

            virtualMachineCITypeId = vmHost.Id;
        }

        var networkCITypeId =
            await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Network);

        if (networkCITypeId == null)
        {
            // Create new Network cit type
            AssetCIType vmHost = CreateNewCIType(
                SystemAssetCITypeCode.Network,
                "Network",
                "Network",
                "Sieć",
                "Netzwerk",
                "Red",
                "fa-duotone fa-network-wired",
                ref context);

            await context.AssetCITypesRepository.AddAsync(vmHost);
            await context.CommitAsync();

            networkCITypeId = vmHost.Id;
        }

        var datastoreCITypeId =
            await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Datastore);

        if (datastoreCITypeId == null)
        {
            // Create new Datastore cit type
            AssetCIType vmHost = CreateNewCIType(
                SystemAssetCITypeCode.Datastore,
                "Datastore",
                "Datastore",
                "Magazyn danych",
                "Datenspeicher",
                "Almacén de datos",
                "fa-duotone fa-hard-drive",
                ref context);

            await context.AssetCITypesRepository.AddAsync(vmHost);
            await context.CommitAsync();

            datastoreCITypeId = vmHost.Id;
        }

        var clusterCITypeId =
            await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Cluster);

        if (clusterCITypeId == null)
        {
            // Create new Cluster cit type
            AssetCIType vmHost = CreateNewCIType(
                SystemAssetCITypeCode.Cluster,
                "Cluster",
                "Cluster",
                "Cluster",
                "Cluster",
                "Clúster",
                "fa-duotone fa-circle-nodes",
                ref context);

            await context.AssetCITypesRepository.AddAsync(vmHost);
            await context.CommitAsync();

            clusterCITypeId = vmHost.Id;
        }


        //CMDB - Attributes
        var ciNameAttributeId =
            await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIName);
        // If either attribute lookup returns null, the !.Value calls below throw
        // InvalidOperationException after the CI types have already been committed.
        var ciDescriptionAttributeId =
            await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIDescription);

        // The name attribute goes in layout section 1 at position 0 and is required. The
        // description follows at position 1 and is optional. The same pair is built for Datastore
        // and Cluster, while VMHost and VirtualMachine get none in this seeder.
        var networkNameAttribute = CreateAssetCITypeAttribute(
            networkCITypeId.Value,
            ciNameAttributeId!.Value,
            1,
            0,
            true,
            "#{AttributeDefinition_CI_CIName_Label}",
            ref context);
        var networkDescriptionAttribute = CreateAssetCITypeAttribute(
            networkCITypeId.Value,
            ciDescriptionAttributeId!.Value,
            1,
            1,
            false,
            "#{AttributeDefinition_CI_CIDescription_Label}",
            ref context);

        var datastoreNameAttribute = CreateAssetCITypeAttribute(
            datastoreCITypeId.Value,
            ciNameAttributeId!.Value,
            1,
            0,
            true,
            "#{AttributeDefinition_CI_CIName_Label}",
            ref context);
        var datastoreDescriptionAttribute = CreateAssetCITypeAttribute(
            datastoreCITypeId.Value,
            ciDescriptionAttributeId!.Value,
            1,
            1,
            false,
            "#{AttributeDefinition_CI_CIDescription_Label}",
            ref context);

        var clusterNameAttribute = CreateAssetCITypeAttribute(
            clusterCITypeId.Value,
            ciNameAttributeId!.Value,
            1,
            0,
            true,
            "#{AttributeDefinition_CI_CIName_Label}",
            ref context);
        var clusterDescriptionAttribute = CreateAssetCITypeAttribute(
            clusterCITypeId.Value,
            ciDescriptionAttributeId!.Value,
            1,
            1,
            false,
            "#{AttributeDefinition_CI_CIDescription_Label}",
            ref context);

        // These calls only queue the six rows, and the commit below saves them together.
        await context.AssetCITypeFormAttributeRepository.AddAsync(networkNameAttribute);
        await context.AssetCITypeFormAttributeRepository.AddAsync(networkDescriptionAttribute);
        await context.AssetCITypeFormAttributeRepository.AddAsync(datastoreNameAttribute);
        await context.AssetCITypeFormAttributeRepository.AddAsync(datastoreDescriptionAttribute);
        await context.AssetCITypeFormAttributeRepository.AddAsync(clusterNameAttribute);
        await context.AssetCITypeFormAttributeRepository.AddAsync(clusterDescriptionAttribute);


        await context.CommitAsync();


        //CMDB - relations
        var useIsAttachedToRelation = CreateRelationType(
            "Is_Attached_To_Use",
            "use",
            "używa",
            "verwenden",
            "uso",
            "is attached to",
            "jest podłączony do",
            "ist verbunden mit",
            "está adjunto a",
            SystemCIRelationCode.CIRelation_Use_Is_Attached_To,
            ref context);

        // This relation uses the same wording in both directions. For example, English gives "is
        // connected to" as both name and inverse, under the keys CIRelation_Name_Is_Connected_To
        // and CIRelation_InverseName_Is_Connected_To.
        var isConnectedTo = CreateRelationType(
            "Is_Connected_To",
            "is connected to",
            "jest połączony z",
            "ist verbunden mit",
            "está conectado a",
            "is connected to",
            "jest połączony z",
            "ist verbunden mit",
            "está conectado a",
            SystemCIRelationCode.CIRelation_Is_Connected_To,
            ref context);

        // The relation types and the permits that point at them are saved in one commit. Their Ids
        // are already set by CreateRelationType, so the permits can reference them before anything
        // is stored.
        await context.CIRelationTypesRepository.AddAsync(useIsAttachedToRelation);
        await context.CIRelationTypesRepository.AddAsync(isConnectedTo);

        // Permits let VMHost and VirtualMachine be parents of a Datastore through the attach/use
        // relation and of a Network through the connect relation. Cluster appears in no permit.
        await context.CIRelationPermitRepository.AddAsync(CreateRelationPermit(
            vmHostCITypeId.Value,
            datastoreCITypeId.Value,
            useIsAttachedToRelation.Id,
            ref context));

        await context.CIRelationPermitRepository.AddAsync(CreateRelationPermit(
            virtualMachineCITypeId.Value,
            datastoreCITypeId.Value,
            useIsAttachedToRelation.Id,
            ref context));

        await context.CIRelationPermitRepository.AddAsync(CreateRelationPermit(
            vmHostCITypeId.Value,
            networkCITypeId.Value,
            isConnectedTo.Id,
            ref context));

        await context.CIRelationPermitRepository.AddAsync(CreateRelationPermit(
            virtualMachineCITypeId.Value,
            networkCITypeId.Value,
            isConnectedTo.Id,
            ref context));


        await context.CommitAsync();


        // UIViews
        var networkView = CreateUIView(
            "Sieć template",
            networkCITypeId.Value,
            BaseUIViewData.UIViewConfigurationCITypeDefault,
            ref context);
        // Each view is bound to one CI type id. All three share the default CI-type grid layout
        // string.
        var datastoreView = CreateUIView(
            "Magazyn danych template",
            datastoreCITypeId.Value,
            BaseUIViewData.UIViewConfigurationCITypeDefault,
            ref context);
        var clusterView = CreateUIView(
            "Cluster template",
            clusterCITypeId.Value,
            BaseUIViewData.UIViewConfigurationCITypeDefault,
            ref context);

        await context.UIViewDefinition.AddAsync(networkView);
        await context.UIViewDefinition.AddAsync(datastoreView);
        await context.UIViewDefinition.AddAsync(clusterView);

        // Views come last, after the types they filter on are committed.
        await context.CommitAsync();
    }

    /// <summary>
    /// Builds a top-level system type with ParentId null, UserDefined false and AwailableForAssetCI
    /// 1. The translation keys wrap name; for example, "Cluster" gives AssetCIType_Cluster_Name and
    /// AssetCIType_Cluster_FullPathName, and both are filled with the same four language texts.
    /// Like the other helpers, it reads only DralaDexId from the context.
    /// </summary>
    private static AssetCIType CreateNewCIType(
        Guid systemTypeCode,
        string name,
        string en,
        string pl,
        string de,
        string es,
        string icon,
        ref DAOContext context)
    {
        return new AssetCIType
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            SystemTypeCode = systemTypeCode,
            Name = Translation.Create("AssetCIType_" + name + "_Name", en, pl, de, es),
            FullPathName = Translation.Create("AssetCIType_" + name + "_FullPathName", en, pl, de, es),
            Icon = icon,
            ParentId = null,
            UserDefined = false,
            AwailableForAssetCI = 1
        };
    }

    /// <summary>
    /// Places an existing attribute definition on a CI type's form at the given section and order.
    /// The label is stored as given, which in every call here is a #{...} placeholder string.
    /// </summary>
    private static AssetCITypeFormAttribute CreateAssetCITypeAttribute(
        Guid assetCITypeId,
        Guid attributeId,
        int sectionNumber,
        int orderIndex,
        bool required,
        string label,
        ref DAOContext context)
    {
        return new AssetCITypeFormAttribute
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            AssetCITypeId = assetCITypeId,
            AttributeId = attributeId,
            LayoutSectionNumber = sectionNumber,
            LayoutOrderIndex = orderIndex,
            AttributeRequired = required,
            Label = label
        };
    }

    /// <summary>
    /// Builds a predefined grid view on GridConfigurationItems that is flagged for agents and not
    /// for users, with DefaultCode set to the CI type id. It carries one configuration entry under
    /// the same grid key holding the layout string. It also carries one CIDataFilter whose
    /// CiTypeIds lists only that type, serialized by GetFormattedString.
    /// </summary>
    private static UIViewDefinition CreateUIView(
        string name,
        Guid assetCITypeId,
        string configurationItemView,
        ref DAOContext context)
    {
        return new UIViewDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = name,
            ViewType = UIViewType.Grid,
            ViewCode = HorizonGridKey.GridConfigurationItems,
            DefaultCode = assetCITypeId,
            IsDefault = false,
            IsUserDefined = false,
            IsPredefined = true,
            IsAgent = true,
            IsUser = false,
            UIConfigurations =
            [
                new UIConfiguration
                {
                    // Child rows get their own Guids and the same DralaDexId as their parent view.
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Key = HorizonGridKey.GridConfigurationItems,
                    Value = configurationItemView
                }
            ],
            UIViewDataFilters =
            [
                new UIViewDataFilter
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Key = "CIDataFilter",
                    Value = new CIDataFilter { CiTypeIds = [assetCITypeId] }.GetFormattedString()
                }
            ]
        };
    }

    /// <summary>
    /// Name and InverseName each become a four-language Translation keyed by name. For example,
    /// "Is_Attached_To_Use" gives CIRelation_Name_Is_Attached_To_Use ("use") and
    /// CIRelation_InverseName_Is_Attached_To_Use ("is attached to"). code is stored as
    /// SystemRelationCode.
    /// </summary>
    private static CIRelationType CreateRelationType(
        string name,
        string enName,
        string plName,
        string deName,
        string esName,
        string enInverse,
        string plInverse,
        string deInverse,
        string esInverse,
        Guid code,
        ref DAOContext context)
    {
        return new CIRelationType
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.Create("CIRelation_Name_" + name, enName, plName, deName, esName),
            InverseName = Translation.Create("CIRelation_InverseName_" + name, enInverse, plInverse, deInverse,
                esInverse),
            SystemRelationCode = code
        };
    }

    /// <summary>
    /// Parent type, child type and relation are set as new objects that carry only an Id taken from
    /// the arguments. Each Id comes from a type or relation type looked up, committed or added in
    /// SeedDataAsync.
    /// </summary>
    private static CIRelationPermit CreateRelationPermit(
        Guid parentId,
        Guid childId,
        Guid relationId,
        ref DAOContext context)
    {
        return new CIRelationPermit
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            ParentCIType = new AssetCIType { Id = parentId },
            ChildCIType = new AssetCIType { Id = childId },
            RelationType = new CIRelationType { Id = relationId }
        };
    }
}
