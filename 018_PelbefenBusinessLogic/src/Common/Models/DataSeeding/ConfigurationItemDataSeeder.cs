/*
 * Seeds four sample configuration items, two of the IT System type and two of the DataSet type,
 * plus the form attributes of those two types. SeedDataAsync resolves the type ids and the system
 * attribute ids by code. It builds the entities with two local factories that stamp a new Guid and
 * the context's DralaDexId, adds each item through its own ConfigurationItemRepositoryService,
 * then queues the five form attributes and commits once. Every lookup is required: a null id makes
 * its .Value throw InvalidOperationException before any add call runs.
 */
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ConfigurationItemDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        Guid? ITSystemTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.ITSystem);
        Guid? DataSetTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.DataSet);

        // The ! only silences the nullable warning. The .Value call still throws if the IT System
        // type was not found, and the same holds for DataSetTypeId two lines below.
        var SystemX = CreateConfigurationItem(name: "System X", CITypeId: ITSystemTypeId!.Value);
        var SystemY = CreateConfigurationItem(name: "System Y", CITypeId: ITSystemTypeId.Value);
        var FTP = CreateConfigurationItem(name: "FTP", CITypeId: DataSetTypeId!.Value);
        var SharePoint = CreateConfigurationItem(name: "SharePoint", CITypeId: DataSetTypeId.Value);

        Guid? CINameAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIName);
        Guid? CIDescriptionAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIDescription);
        Guid? CIDeploymentDateAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIDeploymentDate);

        // IT System forms get three fields in section 1, ordered name 0, description 1 and
        // deployment date 2, and only the name is required. Labels use the #{key} translation
        // placeholder form.
        var ITSystemCINameFormAttribute = CreateCIFormAttribute(CITypeId: ITSystemTypeId.Value, attributeId: CINameAttributeId!.Value, sectionNumber: 1, orderIndex: 0, required: true, label: "#{AttributeDefinition_CI_CIName_Label}");
        var ITSystemCIDescriptionFormAttribute = CreateCIFormAttribute(CITypeId: ITSystemTypeId.Value, attributeId: CIDescriptionAttributeId!.Value, sectionNumber: 1, orderIndex: 1, required: false, label: "#{AttributeDefinition_CI_CIDescription_Label}");
        var ITSystemCIDeploymentDateFormAttribute = CreateCIFormAttribute(CITypeId: ITSystemTypeId.Value, attributeId: CIDeploymentDateAttributeId!.Value, sectionNumber: 1, orderIndex: 2, required: false, label: "#{AttributeDefinition_CI_CIDeploymentDate_Label}");

        // DataSet forms reuse the name and description attributes with the same section, order and
        // required flags, but they have no deployment date field.
        var DataSetCINameFormAttribute = CreateCIFormAttribute(CITypeId: DataSetTypeId.Value, attributeId: CINameAttributeId.Value, sectionNumber: 1, orderIndex: 0, required: true, label: "#{AttributeDefinition_CI_CIName_Label}");
        var DataSetCIDescriptionAttribute = CreateCIFormAttribute(CITypeId: DataSetTypeId.Value, attributeId: CIDescriptionAttributeId.Value, sectionNumber: 1, orderIndex: 1, required: false, label: "#{AttributeDefinition_CI_CIDescription_Label}");

        // Each item gets its own service instance because the item is passed to the constructor.
        // The four AddAsync calls run one after another.
        var ciService = new ConfigurationItemRepositoryService(context, SystemX);
        await ciService.AddAsync();

        var ciService1 = new ConfigurationItemRepositoryService(context, SystemY);
        await ciService1.AddAsync();

        var ciService2 = new ConfigurationItemRepositoryService(context, FTP);
        await ciService2.AddAsync();

        var ciService3 = new ConfigurationItemRepositoryService(context, SharePoint);
        await ciService3.AddAsync();

        await context.AssetCITypeFormAttributeRepository.AddAsync(ITSystemCINameFormAttribute);
        await context.AssetCITypeFormAttributeRepository.AddAsync(ITSystemCIDescriptionFormAttribute);
        await context.AssetCITypeFormAttributeRepository.AddAsync(DataSetCINameFormAttribute);
        await context.AssetCITypeFormAttributeRepository.AddAsync(DataSetCIDescriptionAttribute);
        await context.AssetCITypeFormAttributeRepository.AddAsync(ITSystemCIDeploymentDateFormAttribute);
        // One commit at the end covers the form attributes queued above.
        await context.CommitAsync();

        ConfigurationItem CreateConfigurationItem(string name, Guid CITypeId)
        {
            var ci = new ConfigurationItem
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                CITypeId = CITypeId,
            };
            return ci;
        }

        AssetCITypeFormAttribute CreateCIFormAttribute(Guid CITypeId, Guid attributeId, int sectionNumber, int orderIndex, bool required, string label)
        {
            var attribute = new AssetCITypeFormAttribute()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                AssetCITypeId = CITypeId,
                AttributeId = attributeId,
                LayoutSectionNumber = sectionNumber,
                LayoutOrderIndex = orderIndex,
                AttributeRequired = required,
                Label = label
            };
            return attribute;
        }
    }
}
