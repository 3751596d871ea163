/*
 * Makes sure the printer, monitor, workstation and mobile device system types exist, then gives
 * each of them an asset image field. Each type is looked up by its system type code. When it is
 * absent, it is created as a root type with fixed names in English, Polish, German and Spanish and
 * an icon. Either way its id is kept. An image attribute definition for asset CIs is then created
 * and committed, and a second commit stores one form attribute linking that definition to each of
 * the four types.
 */
using AssetCIType = Pelbefen.Domain.Entities.AssetManagement.AssetCITypes.AssetCIType;
using System;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

internal class AssetCITypeImageDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // A found id is reused, and only a missing type is created, so an existing printer type
        // keeps its current names and settings.
        Guid? printerId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Printer);
        if (printerId == null)
        {
            // A missing printer is created under the context's DralaDexId. Its full path equals
            // its name because it has no parent, which matches what the path seeder gives a root
            // type.
            AssetCIType printer = new AssetCIType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Printer,
                Name = Translation.Create("AssetCIType_" + nameof(SystemAssetCITypeCode.Printer) + "_Name",
                        "Printer",
                        "Drukarka",
                        "Drucker",
                        "Impresora"),
                    FullPathName = Translation.Create("AssetCIType_" + nameof(SystemAssetCITypeCode.Printer) + "_FullPathName",
                        "Printer",
                        "Drukarka",
                        "Drucker",
                        "Impresora"),
                Icon = "fad fa-print",
                ParentId = null,
                UserDefined = false,
                AwailableForAssetCI = 2,
            };

            await context.AssetCITypesRepository.AddAsync(printer);
            // Keeping the new id here means printerId always holds a value by the end, so the
            // later .Value call has one to read.
            printerId = printer.Id;
        }

        Guid? monitorId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Monitor);
        if (monitorId == null)
        {
            // Each block reuses the local name printer; here it holds the monitor type, whose name
            // is the same word in all four languages.
            AssetCIType printer = new AssetCIType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Monitor,
                Name = Translation.Create("AssetCIType_" + nameof(SystemAssetCITypeCode.Monitor) + "_Name",
                        "Monitor",
                        "Monitor",
                        "Monitor",
                        "Monitor"),
                    FullPathName = Translation.Create("AssetCIType_" + nameof(SystemAssetCITypeCode.Monitor) + "_FullPathName",
                        "Monitor",
                        "Monitor",
                        "Monitor",
                        "Monitor"),
                Icon = "fad fa-desktop",
                ParentId = null,
                UserDefined = false,
                AwailableForAssetCI = 0,
            };

            await context.AssetCITypesRepository.AddAsync(printer);
            monitorId = printer.Id;
        }

        // The workstation and mobile device blocks below repeat the same lookup-or-create step,
        // and each keeps its own id variable.
        Guid? workstationId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Workstation);
        if (workstationId == null)
        {
            AssetCIType printer = new AssetCIType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Workstation,
                Name = Translation.Create("AssetCIType_" + nameof(SystemAssetCITypeCode.Workstation) + "_Name",
                        "Workstation",
                        "Stacja robocza",
                        "Computerarbeitsplatz",
                        "Estación de trabajo"
                    ),
                FullPathName = Translation.Create("AssetCIType_" + nameof(SystemAssetCITypeCode.Workstation) + "_FullPathName",
                        "Workstation",
                        "Stacja robocza",
                        "Computerarbeitsplatz",
                        "Estación de trabajo"
                    ),
                Icon = "fad fa-laptop",
                ParentId = null,
                UserDefined = false,
                AwailableForAssetCI = 2,
            };

            await context.AssetCITypesRepository.AddAsync(printer);
            workstationId = printer.Id;
        }

        Guid? mobileDeviceId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.MobileDevice);
        if (mobileDeviceId == null)
        {
            AssetCIType printer = new AssetCIType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.MobileDevice,
                Name = Translation.Create("AssetCIType_" + nameof(SystemAssetCITypeCode.MobileDevice) + "_Name",
                        "Mobile device",
                        "Urządzenie mobilne",
                        "Mobilgerät",
                        "Dispositivo móvil"
                    ),
                FullPathName = Translation.Create("AssetCIType_" + nameof(SystemAssetCITypeCode.MobileDevice) + "_FullPathName",
                        "Mobile device",
                        "Urządzenie mobilne",
                        "Mobilgerät",
                        "Dispositivo móvil"
                    ),
                Icon = "fad fa-mobile",
                ParentId = null,
                UserDefined = false,
                AwailableForAssetCI = 2,
            };

            await context.AssetCITypesRepository.AddAsync(printer);
            mobileDeviceId = printer.Id;
        }

        // The attribute is built for the asset management module and the asset CI business object,
        // with image as both data type and control. Its labels are passed as Polish, English,
        // German, Spanish, which differs from the English-first order used by Translation.Create
        // above.
        AttributeDefinition assetImage = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.AssetManagement, BusinessObjectType.AssetCI, AttributeDataType.Image, AttributeControlType.Image, SystemAttributeCode.AssetImage, nameof(SystemAttributeCode.AssetImage),
            "Obraz", "Image", "Bild", "Imagen", false, true, true, false);

        await context.AttributeDefinitionDAORepository.AddAsync(assetImage);
        // The definition is committed before any form attribute refers to its Id, so the
        // referenced row is stored first.
        await context.CommitAsync();

        Guid assetImageAttributeId = assetImage.Id;

        // Every type gets the image in layout section 1 at order index 12. None of the four calls
        // passes required, so the field is optional on each type.
        await context.AssetCITypeFormAttributeRepository.AddAsync(CreateAttribute(printerId.Value, assetImageAttributeId, 12, nameof(SystemAttributeCode.AssetImage)));
        await context.AssetCITypeFormAttributeRepository.AddAsync(CreateAttribute(monitorId.Value, assetImageAttributeId, 12, nameof(SystemAttributeCode.AssetImage)));
        await context.AssetCITypeFormAttributeRepository.AddAsync(CreateAttribute(workstationId.Value, assetImageAttributeId, 12, nameof(SystemAttributeCode.AssetImage)));
        await context.AssetCITypeFormAttributeRepository.AddAsync(CreateAttribute(mobileDeviceId.Value, assetImageAttributeId, 12, nameof(SystemAttributeCode.AssetImage)));
        // This second commit stores the four form attributes together.
        await context.CommitAsync();

        // Captures context for DralaDexId. The label is a placeholder built from the attribute
        // name, so AssetImage gives "#{AttributeDefinition_AssetImage_Label}".
        AssetCITypeFormAttribute CreateAttribute(Guid assetCITypeId, Guid attributeId, int orderIndex, string atributeName, bool required = false)
        {
            return new AssetCITypeFormAttribute
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                AssetCITypeId = assetCITypeId,
                AttributeId = attributeId,
                LayoutSectionNumber = 1,
                LayoutOrderIndex = orderIndex,
                AttributeRequired = required,
                Label = "#{AttributeDefinition_" + atributeName + "_Label}"
            };
        }
    }
}
