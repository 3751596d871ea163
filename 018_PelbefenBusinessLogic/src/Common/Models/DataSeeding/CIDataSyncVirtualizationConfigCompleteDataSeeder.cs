/*
 * Makes sure the VM host and virtual machine CI types exist, then registers three inactive
 * virtualization synchronization configurations that target them. Each CI type is looked up by its
 * system type code. Only when it is missing is it built by the local
 * CreateAssetCITypeFromSystemType, stored and committed, so its Id is known either way. The
 * configurations are then named in the user's language and built by the local
 * CreateDataSourceSynchronizationConfig, which maps one source attribute onto the CI name
 * attribute. All three are saved by one final commit.
 */
using AssetCIType = Pelbefen.Domain.Entities.AssetManagement.AssetCITypes.AssetCIType;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Virtualization;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class CIDataSyncVirtualizationConfigCompleteDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Host CIType
            var vmHostCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.VMHost);
            
            // After this block vmHostCITypeId always holds a value, either the stored id or the
            // new entity's Id, which is why the later .Value reads cannot fail.
            if (!vmHostCITypeId.HasValue)
            {
                var vmHost = CreateAssetCITypeFromSystemType(SystemAssetCITypeCode.VMHost, "VMHost", "VM Host", "VM Host", "VM-Host", "Host de máquinas virtuales", "fa -duotone fa-server");
                await context.AssetCITypesRepository.AddAsync(vmHost);
                // The new type is committed right away, before any configuration refers to its Id.
                await context.CommitAsync();
                vmHostCITypeId = vmHost.Id;
            }

            // Virtual Machine CIType
            var vmCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.VirtualMachine);

            // This is the same lookup-or-create step as for the host type, applied to the virtual
            // machine CI type.
            if (!vmCITypeId.HasValue)
            {
                var vmHost = CreateAssetCITypeFromSystemType(
                   SystemAssetCITypeCode.VirtualMachine,
                   "VirtualMachine",
                   "Virtual machine",
                   "Maszyna wirtualna",
                   "Virtuelle Maschine",
                   "Máquina virtual",
                   "fa -sharp fa-solid fa-computer-classic");
                await context.AssetCITypesRepository.AddAsync(vmHost);
                await context.CommitAsync();
                vmCITypeId = vmHost.Id;
            }

            // CI Name Attribute
            var ciNameAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIName);

            // Polish names are the default and only EN_US and DE_DE replace them below, so every
            // other language keeps the Polish text.
            string hyperVHostSyncName = "Synchronizacja danych hostów z Hyper-V";
            string hyperVVMSyncName = "Synchronizacja danych maszyn wirtualnych z Hyper-V";
            string vmWareVMSyncName = "Synchronizacja danych maszyn wirtualnych z VMWare";

            if (context.UserLanguage == LanguageCode.EN_US)
            {
                hyperVHostSyncName = "Host data synchronization with Hyper-V";
                hyperVVMSyncName = "Data synchronization of virtual machines on Hyper-V";
                vmWareVMSyncName = "Virtual machine data synchronization with VMWare";
            }
            else if (context.UserLanguage == LanguageCode.DE_DE)
            {
                hyperVHostSyncName = "Hostdatensynchronisierung mit Hyper-V";
                hyperVVMSyncName = "Datensynchronisation virtueller Maschinen auf Hyper-V";
                vmWareVMSyncName = "Datensynchronisierung virtueller Maschinen mit VMWare";
            }

            // The Hyper-V host source maps onto the VM host type, while both the Hyper-V and the
            // VMware virtual machine sources map onto the same virtual machine type.
            DataSourceSynchronizationConfig hyperVHostSync = CreateDataSourceSynchronizationConfig(hyperVHostSyncName, vmHostCITypeId.Value, VirtualizationSourceObjectType.HyperVHost);
            DataSourceSynchronizationConfig hyperVVMSynchronization = CreateDataSourceSynchronizationConfig(hyperVVMSyncName, vmCITypeId.Value, VirtualizationSourceObjectType.HyperVVirtualMachine);
            DataSourceSynchronizationConfig vmWareVMSynchronization = CreateDataSourceSynchronizationConfig(vmWareVMSyncName, vmCITypeId.Value, VirtualizationSourceObjectType.VMWareVirtualMachine);

            // The three configurations are queued here and stored together by the commit below.
            await context.DataSourceSynchronizationConfigRepository.AddAsync(hyperVHostSync);
            await context.DataSourceSynchronizationConfigRepository.AddAsync(hyperVVMSynchronization);
            await context.DataSourceSynchronizationConfigRepository.AddAsync(vmWareVMSynchronization);
            await context.CommitAsync();
            // This return ends the seeding steps; the local functions after it can still be called
            // above because C# local functions are in scope throughout their enclosing method.
            return;

            // Builds an inactive configuration for the virtualization source of the given object
            // type, aimed at the given CI type on the AssetCISecurity business object. It has
            // empty identification attributes, an empty source list and default sync options.
            DataSourceSynchronizationConfig CreateDataSourceSynchronizationConfig(string name, Guid ciTypeId, VirtualizationSourceObjectType sourceObjectType)
            {
                return new DataSourceSynchronizationConfig
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    SourceType = (int)Pelbefen.Shared.DataSourceType.Virtualization,
                    SourceObjectType = (int)sourceObjectType,
                    DestinationObjectTypeId = ciTypeId,
                    DestinationBusinessObject = (int)BusinessObjectType.AssetCISecurity,
                    ObjectsIdentification = new DataSourceObjectsIdentification
                    {
                        IdentificationAttributes = new List<DataSourceAttributePair>()
                    },
                    FieldMapping = new DataSourceFieldMapping
                    {
                        Mappings =
                        [
                            new()
                            {
                                // The source side is a fixed attribute id written as a string; the
                                // destination is the CI name attribute id converted to a string.
                                SourceAttribute = new DataSourceAttribute{Id = "2db62397-296a-495b-9e66-1c9fda46344b"},
                                DestinationAttribute = new DataSourceAttribute{Id = ciNameAttributeId.ToString()}
                            }
                        ],
                    },
                    SynchronizationOptions = new DataSourceSyncOptions(),
                    IsActive = false,
                    Module = (int)MHModule.AssetManagement,
                    Name = name,
                    Sources = new DataSources()
                    {
                        SourceList = new List<DataSourceDefinition>()
                    }
                };
            }

            // Builds a top-level, non-user-defined CI type available to configuration items. Both
            // translation keys come from the name: for "VMHost" they are AssetCIType_VMHost_Name
            // and AssetCIType_VMHost_FullPathName, filled with the same four texts. The enum for
            // AwailableForAssetCI is written fully qualified because the using alias binds
            // AssetCIType to the entity.
            AssetCIType CreateAssetCITypeFromSystemType(Guid systemTypeCode, string name, string en, string pl, string de, string es, string icon)
            {
                return new AssetCIType
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    SystemTypeCode = systemTypeCode,
                    Name = Pelbefen.Domain.Entities.Translations.Translation.Create($"AssetCIType_{name}_{nameof(AssetCIType.Name)}", en, pl, de, es),
                    FullPathName = Pelbefen.Domain.Entities.Translations.Translation.Create($"AssetCIType_{name}_{nameof(AssetCIType.FullPathName)}", en, pl, de, es),
                    Icon = icon,
                    ParentId = null,
                    UserDefined = false,
                    AwailableForAssetCI = (int)Pelbefen.Shared.AssetCIType.ConfigurationItem,
                };
            }
        }
    }
}
