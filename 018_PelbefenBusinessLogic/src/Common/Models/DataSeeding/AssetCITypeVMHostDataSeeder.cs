/*
 * Seeds two configuration-item types, a VM host and a virtual machine. It gives each one name and
 * description form fields and a predefined configuration-item grid view, then adds a permit that
 * lets a host be linked to a virtual machine through a new hosts/is-hosted-on relation type.
 * SeedDataAsync runs the sequence, and the private Create helpers only build unsaved entities
 * stamped with context.DralaDexId and a fresh Guid Id. Because every Id is assigned in memory,
 * later steps can refer to earlier entities before anything is saved, and each batch is committed
 * before the batch that points at its Ids.
 */
using AssetCIType = Pelbefen.Domain.Entities.AssetManagement.AssetCITypes.AssetCIType;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared.AssetManagement;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetCITypeVMHostDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // CreateType takes the Spanish text after the icon, so the arguments here are code,
            // key name, English, Polish, German, icon, Spanish.
            var vmHost = CreateType(
                SystemAssetCITypeCode.VMHost,
                "VMHost",
                "VM Host",
                "VM Host",
                "VM-Host",
                "fa-duotone fa-server",
                "Host de máquinas virtuales",
                context
            );

            var virtualMachine = CreateType(
                SystemAssetCITypeCode.VirtualMachine,
                "VirtualMachine",
                "Virtual machine",
                "Maszyna wirtualna",
                "Virtuelle Maschine",
                "fa-sharp fa-solid fa-computer-classic",
                "Máquina virtual",
                context
            );

            await context.AssetCITypesRepository.AddAsync(vmHost);
            await context.AssetCITypesRepository.AddAsync(virtualMachine);
            // The types are committed first; the form attributes, views and permit below all carry
            // these type Ids.
            await context.CommitAsync();

            // ===== ATRIBUTOS (GENÉRICO) =====

            var ciNameAttributeId =
                await context.AttributeDefinitionDAORepository
                    .GetAttributeIdBySystemCode(SystemAttributeCode.CIName);

            // Both lookups expect the generic CIName and CIDescription attribute definitions to
            // exist already; if either comes back without a value, the .Value calls below throw
            // InvalidOperationException before any form attribute is built.
            var ciDescriptionAttributeId =
                await context.AttributeDefinitionDAORepository
                    .GetAttributeIdBySystemCode(SystemAttributeCode.CIDescription);

            // ===== ATRIBUTOS HOST =====

            var vmHostNameAttribute =
                CreateAttribute(
                    vmHost.Id,
                    ciNameAttributeId!.Value,
                    1, 0,
                    true,
                    "#{AttributeDefinition_CI_CIName_Label}",
                    context);

            // Both types get the same layout: section 1, with the name at order index 0 and
            // required and the description at order index 1 and optional; the labels are
            // translation-key placeholders, not display text.
            var vmHostDescriptionAttribute =
                CreateAttribute(
                    vmHost.Id,
                    ciDescriptionAttributeId!.Value,
                    1, 1,
                    false,
                    "#{AttributeDefinition_CI_CIDescription_Label}",
                    context);


            // ===== ATRIBUTOS VM =====

            var virtualMachineNameAttribute =
                CreateAttribute(
                    virtualMachine.Id,
                    ciNameAttributeId!.Value,
                    1, 0,
                    true,
                    "#{AttributeDefinition_CI_CIName_Label}",
                    context);

            var virtualMachineDescriptionAttribute =
                CreateAttribute(
                    virtualMachine.Id,
                    ciDescriptionAttributeId!.Value,
                    1, 1,
                    false,
                    "#{AttributeDefinition_CI_CIDescription_Label}",
                    context);

            await context.AssetCITypeFormAttributeRepository.AddAsync(vmHostNameAttribute);
            await context.AssetCITypeFormAttributeRepository.AddAsync(vmHostDescriptionAttribute);
            await context.AssetCITypeFormAttributeRepository.AddAsync(virtualMachineNameAttribute);
            await context.AssetCITypeFormAttributeRepository.AddAsync(virtualMachineDescriptionAttribute);

            await context.CommitAsync();

            // Each view is bound to its type through DefaultCode and a CIDataFilter; the host view
            // is named in English and the virtual machine view in Polish.
            var viewGridHost = CreateView(
                "VM Host template",
                vmHost.Id,
                BaseUIViewData.UIViewConfigurationCIType_VMHost,
                context);


            var viewGridVM = CreateView(
                "Maszyna wirtualna template",
                virtualMachine.Id,
                BaseUIViewData.UIViewConfigurationCIType_VirtualMachine,
                context);

            await context.UIViewDefinition.AddAsync(viewGridHost);
            await context.UIViewDefinition.AddAsync(viewGridVM);

            await context.CommitAsync();


            // ===== RELATION (GENÉRICO) =====

            var isHostedRelation = CreateRelationType(
                "Hosts_Is_Hosted_On",
                "host", "hostuje",
                "Gastgeber", "hospeda",
                "is hosted on", "jest hostowany na",
                "wird gehostet auf", "está alojado en",
                SystemCIRelationCode.CIRelation_Hosts_Is_Hosted_On,
                context
            );

            // The relation type is committed before the permit, which carries only its Id.
            await context.CIRelationTypesRepository.AddAsync(isHostedRelation);
            await context.CommitAsync();


            // ===== PERMISSION =====

            var relationPermit = CreateRelationPermit(
                vmHost.Id,
                virtualMachine.Id,
                isHostedRelation.Id,
                context
            );

            // The permit makes the VM host the parent type and the virtual machine the child type
            // of the hosts/is-hosted-on relation.
            await context.CIRelationPermitRepository.AddAsync(relationPermit);
            await context.CommitAsync();
        }

        /// <summary>
        /// Builds an unsaved, top-level (ParentId null), non-user-defined CI type. Name and
        /// FullPathName share the same four texts and differ only in key: the name VMHost gives
        /// AssetCITypes keys AssetCIType_VMHost_Name and AssetCIType_VMHost_FullPathName.
        /// AwailableForAssetCI is fixed to ConfigurationItem. AssetCITypeViewDefinitionDataSeeder
        /// therefore skips GridAssets templates for these types, and
        /// AssetClientTemplateViewDefinitionsDataSeeder gives them no client template.
        /// </summary>
        private static AssetCIType CreateType(
            Guid systemTypeCode,
            string name,
            string en,
            string pl,
            string de,
            string icon,
            string es,
            DAOContext context)
        {
            return new AssetCIType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = systemTypeCode,

                Name = Translation.Create($"AssetCIType_{name}_Name", en, pl, de, es),
                FullPathName = Translation.Create($"AssetCIType_{name}_FullPathName", en, pl, de, es),
                Icon = icon,
                ParentId = null,
                UserDefined = false,
                AwailableForAssetCI = (int)Pelbefen.Shared.AssetCIType.ConfigurationItem
            };
        }

        /// <summary>
        /// Places an existing attribute definition on a CI type's form at the given layout section
        /// and order index; the values are stored exactly as passed.
        /// </summary>
        private static AssetCITypeFormAttribute CreateAttribute(
            Guid assetCITypeId,
            Guid attributeId,
            int sectionNumber,
            int orderIndex,
            bool required,
            string label,
            DAOContext context)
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
        /// Builds a predefined, non-default grid template for the configuration-items grid that is
        /// visible to agents and not to users. The type Id appears twice. It is the DefaultCode,
        /// which AssetCITypeViewDefinitionDataSeeder matches together with ViewCode to decide
        /// whether a type already has a CI template. It also sits inside a CIDataFilter that lists
        /// only that type and is stored as its formatted string.
        /// </summary>
        private static UIViewDefinition CreateView(
            string name,
            Guid assetCITypeId,
            string UIViewConfiguration,
            DAOContext context)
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
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,

                        Key = HorizonGridKey.GridConfigurationItems,
                        Value = UIViewConfiguration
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
                            CiTypeIds = [assetCITypeId]
                        }.GetFormattedString()
                    }
                ]
            };
        }

        /// <summary>
        /// Builds a relation type with a forward name and an inverse name, each a translation given
        /// in English, Polish, German, Spanish order. The keys are prefixed per role, so
        /// Hosts_Is_Hosted_On yields CIRelation_Name_Hosts_Is_Hosted_On and
        /// CIRelation_InverseName_Hosts_Is_Hosted_On. A null code leaves SystemRelationCode null.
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
            Guid? code,
            DAOContext context)
        {
            return new CIRelationType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,

                Name = Translation.Create(
                    $"CIRelation_Name_{name}",
                    enName, plName, deName, esName),

                InverseName = Translation.Create(
                    $"CIRelation_InverseName_{name}",
                    enInverse, plInverse, deInverse, esInverse),

                SystemRelationCode = code
            };
        }

        /// <summary>
        /// ParentCIType, ChildCIType and RelationType are new stub objects that hold nothing but
        /// the Ids of the entities committed earlier in SeedDataAsync.
        /// </summary>
        private static CIRelationPermit CreateRelationPermit(
            Guid parentId,
            Guid childId,
            Guid relationId,
            DAOContext context)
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
}
