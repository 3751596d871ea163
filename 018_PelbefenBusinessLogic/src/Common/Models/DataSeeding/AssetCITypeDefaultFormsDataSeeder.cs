/*
 * Seeds the default entry-form layout for four built-in asset CI types: printer, monitor,
 * workstation and mobile device. It first looks up each type's ID and each system attribute
 * definition's ID by system code. It then adds one form-attribute row per type and attribute pair,
 * each with a per-type position index. Rows are built by a local function that captures the
 * context, and everything is committed once at the end. The types and attribute definitions must
 * already be resolvable through the repositories when this runs.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Holds no fields of its own. Every piece of state it reads or writes comes from the DAOContext
/// handed to SeedDataAsync, so the class itself carries nothing between calls.
/// </summary>
internal class AssetCITypeDefaultFormsDataSeeder : IDataSeeder
{
    /// <summary>
    /// Has no check for rows that already exist. Calling it a second time adds another full set of
    /// form rows, because each row gets a fresh Guid.NewGuid() ID. Nothing here would collide with
    /// the first set.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // Each lookup returns a nullable Guid, and the result is only dereferenced later with
        // !.Value. If a type is not found, InvalidOperationException is thrown at the first
        // AddAsync that uses it. For example, a null monitorId fails at the first monitor row,
        // after all eleven printer rows were already added but before CommitAsync runs.
        Guid? printerId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Printer);
        Guid? monitorId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Monitor);
        Guid? workstationId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Workstation);
        Guid? mobileDeviceId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.MobileDevice);
        // Attribute IDs are resolved one awaited call at a time, all before any row is added. Like
        // the type IDs, a null here only fails when a row below reads it. A value that no row
        // reads never causes an error even if its lookup returns null.
        Guid? orgStructureAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetOrganizationalStructure);
        Guid? locStructureAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetLocationStructure);
        Guid? inventoryNoAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetInventoryNo);
        Guid? nameAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetName);
        Guid? vendorAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetVendor);
        Guid? serialNoAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetSerialNo);
        Guid? partNoAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetPartNo);
        Guid? modelAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetModel);
        Guid? stateAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetState);
        Guid? descriptionAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetDescription);
        Guid? distributorAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetDistributor);
        Guid? invoiceNoAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetPurchaseInvoiceNo);
        Guid? purchaseDateAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetPurchaseDate);
        Guid? netAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetPurchaseNetValue);
        Guid? vatAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetPurchaseVAT);
        Guid? grossAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetPurchaseGrossValue);
        // Printers Case
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: printerId!.Value,
                attributeId: orgStructureAttributeId!.Value,
                orderIndex: 0,
                required: true,
                atributeName: "AssetOrganizationalStructure"
                )
            );
        // Omitting required makes the location field optional. To make it mandatory, pass
        // required: true as the organizational-structure row does.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: printerId!.Value,
                attributeId: locStructureAttributeId!.Value,
                orderIndex: 1,
                atributeName: "AssetLocationStructure"
                )
            );
        // Within one type, orderIndex values run contiguously from 0. The same numbers are reused
        // in every block, because the index only orders fields inside a single type's form.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: printerId!.Value,
                attributeId: inventoryNoAttributeId!.Value,
                orderIndex: 2,
                atributeName: "AssetInventoryNo"
                )
            );
        // Printers include the name field at position 3. Monitors leave it out, so every monitor
        // field after the inventory number sits one position earlier than its printer counterpart.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: printerId!.Value,
                attributeId: nameAttributeId!.Value,
                orderIndex: 3,
                atributeName: "AssetName"
                )
            );
        // Serial number comes before vendor and model in every block. The sequence inventory,
        // name, serial, vendor, model stays the same in every type that has a name field.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: printerId!.Value,
                attributeId: serialNoAttributeId!.Value,
                orderIndex: 4,
                atributeName: "AssetSerialNo"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: printerId!.Value,
                attributeId: vendorAttributeId!.Value,
                orderIndex: 5,
                atributeName: "AssetVendor"
                )
            );
        // Model is the last identification field for printers. Printers have no state row, so the
        // purchase fields follow directly at positions 7 to 9.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: printerId!.Value,
                attributeId: modelAttributeId!.Value,
                orderIndex: 6,
                atributeName: "AssetModel"
                )
            );
        // Invoice number, purchase date and gross value appear as a group in all four types. Only
        // their starting index differs: 7 for printers, 6 for monitors, and 8 for workstations and
        // mobile devices.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: printerId!.Value,
                attributeId: invoiceNoAttributeId!.Value,
                orderIndex: 7,
                atributeName: "AssetPurchaseInvoiceNo"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: printerId!.Value,
                attributeId: purchaseDateAttributeId!.Value,
                orderIndex: 8,
                atributeName: "AssetPurchaseDate"
                )
            );
        // The gross value is the only purchase amount placed on any form here. The seeder passes
        // no netAttributeId or vatAttributeId to any row.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: printerId!.Value,
                attributeId: grossAttributeId!.Value,
                orderIndex: 9,
                atributeName: "AssetPurchaseGrossValue"
                )
            );
        // Description closes the printer form at index 10, giving printers eleven rows. A field
        // added between existing ones means renumbering every later printer row to keep the
        // indices contiguous.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: printerId!.Value,
                attributeId: descriptionAttributeId!.Value,
                orderIndex: 10,
                atributeName: "AssetDescription"
                )
            );


        // Monitors Case
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: monitorId!.Value,
                attributeId: orgStructureAttributeId!.Value,
                orderIndex: 0,
                required: true,
                atributeName: "AssetOrganizationalStructure"
                )
            );
        // Location stays at position 1 for every type. The first three positions (organization,
        // location, inventory number) are identical across all four blocks.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: monitorId!.Value,
                attributeId: locStructureAttributeId!.Value,
                orderIndex: 1,
                atributeName: "AssetLocationStructure"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: monitorId!.Value,
                attributeId: inventoryNoAttributeId!.Value,
                orderIndex: 2,
                atributeName: "AssetInventoryNo"
                )
            );
        // Serial number is at 3 here, not 4 as for printers, because monitors have no name row. An
        // example of the shift: printer vendor 5 becomes monitor vendor 4.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: monitorId!.Value,
                attributeId: serialNoAttributeId!.Value,
                orderIndex: 3,
                atributeName: "AssetSerialNo"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: monitorId!.Value,
                attributeId: vendorAttributeId!.Value,
                orderIndex: 4,
                atributeName: "AssetVendor"
                )
            );
        // Model at 5 is the last identification field for monitors. Like printers, monitors get no
        // state row, so the invoice number follows at 6.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: monitorId!.Value,
                attributeId: modelAttributeId!.Value,
                orderIndex: 5,
                atributeName: "AssetModel"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: monitorId!.Value,
                attributeId: invoiceNoAttributeId!.Value,
                orderIndex: 6,
                atributeName: "AssetPurchaseInvoiceNo"
                )
            );
        // The purchase date keeps its fixed place directly after the invoice number. It sits one
        // position lower than for printers because the whole monitor sequence is shifted.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: monitorId!.Value,
                attributeId: purchaseDateAttributeId!.Value,
                orderIndex: 7,
                atributeName: "AssetPurchaseDate"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: monitorId!.Value,
                attributeId: grossAttributeId!.Value,
                orderIndex: 8,
                atributeName: "AssetPurchaseGrossValue"
                )
            );
        // Description ends the monitor form at index 9, giving monitors ten rows, the fewest of
        // the four types.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: monitorId!.Value,
                attributeId: descriptionAttributeId!.Value,
                orderIndex: 9,
                atributeName: "AssetDescription"
                )
            );


        // Workstation Case
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: workstationId!.Value,
                attributeId: orgStructureAttributeId!.Value,
                orderIndex: 0,
                required: true,
                atributeName: "AssetOrganizationalStructure"
                )
            );
        // Location at 1 is optional here as well. Only the preceding organizational row sets
        // required.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: workstationId!.Value,
                attributeId: locStructureAttributeId!.Value,
                orderIndex: 1,
                atributeName: "AssetLocationStructure"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: workstationId!.Value,
                attributeId: inventoryNoAttributeId!.Value,
                orderIndex: 2,
                atributeName: "AssetInventoryNo"
                )
            );
        // The name field returns for workstations at position 3, matching the printer block. That
        // keeps serial, vendor and model at 4, 5 and 6.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: workstationId!.Value,
                attributeId: nameAttributeId!.Value,
                orderIndex: 3,
                atributeName: "AssetName"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: workstationId!.Value,
                attributeId: serialNoAttributeId!.Value,
                orderIndex: 4,
                atributeName: "AssetSerialNo"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: workstationId!.Value,
                attributeId: vendorAttributeId!.Value,
                orderIndex: 5,
                atributeName: "AssetVendor"
                )
            );
        // Model at 6 is followed by the state row, which only workstations and mobile devices get.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: workstationId!.Value,
                attributeId: modelAttributeId!.Value,
                orderIndex: 6,
                atributeName: "AssetModel"
                )
            );
        // State is placed at 7 for workstations. Every later workstation field sits one position
        // higher than for printers: invoice number 8 instead of 7, and description 11 instead of
        // 10.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: workstationId!.Value,
                attributeId: stateAttributeId!.Value,
                orderIndex: 7,
                atributeName: "AssetState"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: workstationId!.Value,
                attributeId: invoiceNoAttributeId!.Value,
                orderIndex: 8,
                atributeName: "AssetPurchaseInvoiceNo"
                )
            );
        // The purchase date follows the invoice number at 9, consistent with the one-position
        // shift the state row introduced.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: workstationId!.Value,
                attributeId: purchaseDateAttributeId!.Value,
                orderIndex: 9,
                atributeName: "AssetPurchaseDate"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: workstationId!.Value,
                attributeId: grossAttributeId!.Value,
                orderIndex: 10,
                atributeName: "AssetPurchaseGrossValue"
                )
            );
        // Description at 11 ends the workstation form with twelve rows, numbered 0 to 11.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: workstationId!.Value,
                attributeId: descriptionAttributeId!.Value,
                orderIndex: 11,
                atributeName: "AssetDescription"
                )
            );

        // Mobile Devices
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: mobileDeviceId!.Value,
                attributeId: orgStructureAttributeId!.Value,
                orderIndex: 0,
                required: true,
                atributeName: "AssetOrganizationalStructure"
                )
            );
        // Location at 1, optional, matching every other type.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: mobileDeviceId!.Value,
                attributeId: locStructureAttributeId!.Value,
                orderIndex: 1,
                atributeName: "AssetLocationStructure"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: mobileDeviceId!.Value,
                attributeId: inventoryNoAttributeId!.Value,
                orderIndex: 2,
                atributeName: "AssetInventoryNo"
                )
            );
        // Name at 3, as for printers and workstations, so serial, vendor and model follow at 4 to
        // 6.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: mobileDeviceId!.Value,
                attributeId: nameAttributeId!.Value,
                orderIndex: 3,
                atributeName: "AssetName"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: mobileDeviceId!.Value,
                attributeId: serialNoAttributeId!.Value,
                orderIndex: 4,
                atributeName: "AssetSerialNo"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: mobileDeviceId!.Value,
                attributeId: vendorAttributeId!.Value,
                orderIndex: 5,
                atributeName: "AssetVendor"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: mobileDeviceId!.Value,
                attributeId: modelAttributeId!.Value,
                orderIndex: 6,
                atributeName: "AssetModel"
                )
            );
        // State at 7, as for workstations. This row is why the mobile purchase fields start at 8
        // rather than 7.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: mobileDeviceId!.Value,
                attributeId: stateAttributeId!.Value,
                orderIndex: 7,
                atributeName: "AssetState"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: mobileDeviceId!.Value,
                attributeId: invoiceNoAttributeId!.Value,
                orderIndex: 8,
                atributeName: "AssetPurchaseInvoiceNo"
                )
            );
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: mobileDeviceId!.Value,
                attributeId: purchaseDateAttributeId!.Value,
                orderIndex: 9,
                atributeName: "AssetPurchaseDate"
                )
            );
        // Gross value at 10 is again the only purchase amount on the form, matching the other
        // three types.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: mobileDeviceId!.Value,
                attributeId: grossAttributeId!.Value,
                orderIndex: 10,
                atributeName: "AssetPurchaseGrossValue"
                )
            );
        // Description at 11 makes twelve mobile-device rows. Across all four blocks, 11 + 10 + 12
        // + 12 gives 45 rows added before the commit.
        await context.AssetCITypeFormAttributeRepository.AddAsync(
            CreateAssetCITypeFormAttribute(
                assetCITypeId: mobileDeviceId!.Value,
                attributeId: descriptionAttributeId!.Value,
                orderIndex: 11,
                atributeName: "AssetDescription"
                )
            );


        // The only CommitAsync in the method, reached after all 45 rows have been added. An
        // exception from any earlier lookup dereference or AddAsync skips this call entirely.
        await context.CommitAsync();

        // Builds one form row for a type and attribute, always in layout section 1, tagged with
        // the context's DralaDexId. The label is a localization key, not display text:
        // atributeName "AssetVendor" gives "#{AttributeDefinition_AssetVendor_Label}", so the name
        // passed in must match an existing resource key exactly or the label will not resolve.
        AssetCITypeFormAttribute CreateAssetCITypeFormAttribute(Guid assetCITypeId, Guid attributeId, int orderIndex, string atributeName, bool required = false) => new()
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
