/*
 * Seeds, for the current DralaDexId, the built-in attribute definitions of the license inventory
 * object and one default form that shows them. SeedDataAsync first builds twenty-two system
 * AttributeDefinition objects through AttributeDefinition.CreateSystem and adds them to the
 * attribute repository. It then builds a FormDefinition whose name depends on the context's
 * UserLanguage and adds it. Next it adds one FormAttribute per attribute, linking the form's Id to
 * each attribute's Id with a fixed layout position in section 1. All work goes through the single
 * DAOContext passed in, and CommitAsync is called once, at the very end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Implements IDataSeeder and declares no fields, so the only state it reads or changes is on the
/// DAOContext given to SeedDataAsync, including the DralaDexId and UserLanguage used below.
/// </summary>
public class AttributeAndFormDefinitionLicenseInventoryDataSeeder : IDataSeeder
{
    /// <summary>
    /// Builds the entities in memory and adds them in dependency order: attribute definitions, then
    /// the form, then the FormAttribute rows that point at both. The method does no lookup for
    /// existing definitions or forms, so each call adds a fresh set.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // Every attribute in this seeder is a system attribute of the asset-management module for
        // LicenseInventory, tied to the current DralaDexId. The code string repeats the
        // SystemAttributeCode name and must stay in step with it. The labels are given in Polish,
        // English, German and Spanish.
        AttributeDefinition attrName = AttributeDefinition.CreateSystem(
            dralaDexId: context.DralaDexId,
            module: MHModule.AssetManagement,
            businessObjectType: BusinessObjectType.LicenseInventory,
            dataType: AttributeDataType.String,
            controlType: AttributeControlType.SingleLineText,
            systemAttributeCode: SystemAttributeCode.LicenseInventoryName,
            name: "LicenseInventoryName",
            labelPL: "Nazwa",
            labelEN: "Name",
            labelDE: "Name",
            labelES: "Nombre",
            required: true);

        // License type is a required single-select field whose value uses the Array data type, the
        // same pairing used below for software product, organization, both structures and
        // distributor organization.
        AttributeDefinition attrType = AttributeDefinition.CreateSystem(
           dralaDexId: context.DralaDexId,
           module: MHModule.AssetManagement,
           businessObjectType: BusinessObjectType.LicenseInventory,
           dataType: AttributeDataType.Array,
           controlType: AttributeControlType.SingleSelect,
           systemAttributeCode: SystemAttributeCode.LicenseInventoryLicenseType,
           name: "LicenseInventoryLicenseType",
           labelPL: "Typ licencji",
           labelEN: "License type",
           labelDE: "Lizenztyp",
           labelES: "Tipo de licencia",
           required: true);

        // License kind is optional and, unlike the other single-select fields, pairs SingleSelect
        // with Numeric data rather than Array.
        AttributeDefinition attrKind = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.AssetManagement,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.Numeric,
          controlType: AttributeControlType.SingleSelect,
          systemAttributeCode: SystemAttributeCode.LicenseInventoryLicenseKind,
          name: "LicenseInventoryLicenseKind",
          labelPL: "Rodzaj licencji",
          labelEN: "License kind",
          labelDE: "Lizenzart",
          labelES: "Tipo de licencia",
          required: false);

        // Software product is the third and last definition created with required set to true;
        // every other definition in this seeder passes false.
        AttributeDefinition attrSoftwareProduct = AttributeDefinition.CreateSystem(
            dralaDexId: context.DralaDexId,
            module: MHModule.AssetManagement,
            businessObjectType: BusinessObjectType.LicenseInventory,
            dataType: AttributeDataType.Array,
            controlType: AttributeControlType.SingleSelect,
            systemAttributeCode: SystemAttributeCode.LicenseInventorySoftwareProduct,
            name: "LicenseInventorySoftwareProduct",
            labelPL: "Oprogramowanie",
            labelEN: "Software product",
            labelDE: "Softwareprodukt",
            labelES: "Producto de software",
            required: true);

        // Organization, organizational structure and location structure are optional single-select
        // fields; on the form they take indices 3, 4 and 5, straight after software product.
        AttributeDefinition attrOrganization = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.AssetManagement,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.Array,
          controlType: AttributeControlType.SingleSelect,
          systemAttributeCode: SystemAttributeCode.LicenseInventoryOrganization,
          name: "LicenseInventoryOrganization",
          labelPL: "Organizacja",
          labelEN: "Organization",
          labelDE: "Organisation",
          labelES: "Organización",
          required: false);

        AttributeDefinition attrOrganizationalStructure = AttributeDefinition.CreateSystem(
            dralaDexId: context.DralaDexId,
            module: MHModule.AssetManagement,
            businessObjectType: BusinessObjectType.LicenseInventory,
            dataType: AttributeDataType.Array,
            controlType: AttributeControlType.SingleSelect,
            systemAttributeCode: SystemAttributeCode.LicenseInventoryOrganizationalStructure,
            name: "LicenseInventoryOrganizationalStructure",
            labelPL: "Struktura organizacyjna",
            labelEN: "Organizational structure",
            labelDE: "Organisatorische Struktur",
            labelES: "Estructura organizativa",
            required: false);

        AttributeDefinition attrLocationStructure = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.AssetManagement,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.Array,
          controlType: AttributeControlType.SingleSelect,
          systemAttributeCode: SystemAttributeCode.LicenseInventoryLocationStructure,
          name: "LicenseInventoryLocationStructure",
          labelPL: "Struktura lokalizacyjna",
          labelEN: "Location structure",
          labelDE: "Standortstruktur",
          labelES: "Estructura de ubicación",
          required: false);

        // Location, unlike the location structure field above it, is free single-line text with
        // String data.
        AttributeDefinition attrLocation = AttributeDefinition.CreateSystem(
         dralaDexId: context.DralaDexId,
         module: MHModule.AssetManagement,
         businessObjectType: BusinessObjectType.LicenseInventory,
         dataType: AttributeDataType.String,
         controlType: AttributeControlType.SingleLineText,
         systemAttributeCode: SystemAttributeCode.LicenseInventoryLocation,
         name: "LicenseInventoryLocation",
         labelPL: "Lokalizacja",
         labelEN: "Location",
         labelDE: "Standort",
         labelES: "Ubicación",
         required: false);

        // Serial number, inventory number and vendor are all optional String fields with
        // SingleLineText controls, placed at indices 7, 8 and 9.
        AttributeDefinition attrSerialNo = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.AssetManagement,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.String,
          controlType: AttributeControlType.SingleLineText,
          systemAttributeCode: SystemAttributeCode.LicenseInventorySerialNo,
          name: "LicenseInventorySerialNo",
          labelPL: "Nr seryjny",
          labelEN: "Serial no",
          labelDE: "Seriennummer",
          labelES: "Número de serie",
          required: false);

        AttributeDefinition attrInventoryNo = AttributeDefinition.CreateSystem(
           dralaDexId: context.DralaDexId,
           module: MHModule.AssetManagement,
           businessObjectType: BusinessObjectType.LicenseInventory,
           dataType: AttributeDataType.String,
           controlType: AttributeControlType.SingleLineText,
           systemAttributeCode: SystemAttributeCode.LicenseInventoryInventoryNo,
           name: "LicenseInventoryInventoryNo",
           labelPL: "Nr inwentaryzacyjny",
           labelEN: "Inventory no",
           labelDE: "Inventarnummer",
           labelES: "Número de inventario",
           required: false);

        AttributeDefinition attrVendor = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.AssetManagement,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.String,
          controlType: AttributeControlType.SingleLineText,
          systemAttributeCode: SystemAttributeCode.LicenseInventoryVendor,
          name: "LicenseInventoryVendor",
          labelPL: "Producent",
          labelEN: "Vendor",
          labelDE: "Produzent",
          labelES: "Proveedor",
          required: false);

        // Distributor organization returns to the single-select pattern with Array data and sits
        // at index 10, right after the vendor text field.
        AttributeDefinition attrDistributorOrganization = AttributeDefinition.CreateSystem(
            dralaDexId: context.DralaDexId,
            module: MHModule.AssetManagement,
            businessObjectType: BusinessObjectType.LicenseInventory,
            dataType: AttributeDataType.Array,
            controlType: AttributeControlType.SingleSelect,
            systemAttributeCode: SystemAttributeCode.LicenseInventoryDistributorOrganization,
            name: "LicenseInventoryDistributorOrganization",
            labelPL: "Organizacja dostawcy",
            labelEN: "Distributor organization",
            labelDE: "Vertriebsorganisation",
            labelES: "Organización de distribuidores",
            required: false);

        // The three date attributes (expiry, support, purchase) use DateTime data shown through a
        // Date control and sit together at layout indices 11 to 13.
        AttributeDefinition attrExpiryDate = AttributeDefinition.CreateSystem(
           dralaDexId: context.DralaDexId,
           module: MHModule.AssetManagement,
           businessObjectType: BusinessObjectType.LicenseInventory,
           dataType: AttributeDataType.DateTime,
           controlType: AttributeControlType.Date,
           systemAttributeCode: SystemAttributeCode.LicenseInventoryExpiryDate,
           name: "LicenseInventoryExpiryDate",
           labelPL: "Data wygaśnięcia",
           labelEN: "Expiry date",
           labelDE: "Verfallsdatum",
           labelES: "Fecha de caducidad",
           required: false);

        AttributeDefinition attrSupportDate = AttributeDefinition.CreateSystem(
           dralaDexId: context.DralaDexId,
           module: MHModule.AssetManagement,
           businessObjectType: BusinessObjectType.LicenseInventory,
           dataType: AttributeDataType.DateTime,
           controlType: AttributeControlType.Date,
           systemAttributeCode: SystemAttributeCode.LicenseInventorySupportDate,
           name: "LicenseInventorySupportDate",
           labelPL: "Data wsparcia",
           labelEN: "Support date",
           labelDE: "Supportdatum",
           labelES: "Fecha de soporte",
           required: false);

        AttributeDefinition attrPurchaseDate = AttributeDefinition.CreateSystem(
           dralaDexId: context.DralaDexId,
           module: MHModule.AssetManagement,
           businessObjectType: BusinessObjectType.LicenseInventory,
           dataType: AttributeDataType.DateTime,
           controlType: AttributeControlType.Date,
           systemAttributeCode: SystemAttributeCode.LicenseInventoryPurchaseDate,
           name: "LicenseInventoryPurchaseDate",
           labelPL: "Data zakupu",
           labelEN: "Purchase date",
           labelDE: "Kaufdatum",
           labelES: "Fecha de compra",
           required: false);

        AttributeDefinition attrInvoiceNo = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.AssetManagement,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.String,
          controlType: AttributeControlType.SingleLineText,
          systemAttributeCode: SystemAttributeCode.LicenseInventoryInvoiceNo,
          name: "LicenseInventoryInvoiceNo",
          labelPL: "Numer faktury",
          labelEN: "Invoice number",
          labelDE: "Rechnungsnummer",
          labelES: "Número de factura",
          required: false);

        // Net price, VAT and gross price are Numeric values entered through SingleLineText; only
        // the VAT field receives a default value on the form below.
        AttributeDefinition attrNetUnitPrice = AttributeDefinition.CreateSystem(
            dralaDexId: context.DralaDexId,
            module: MHModule.AssetManagement,
            businessObjectType: BusinessObjectType.LicenseInventory,
            dataType: AttributeDataType.Numeric,
            controlType: AttributeControlType.SingleLineText,
            systemAttributeCode: SystemAttributeCode.LicenseInventoryNetUnitPrice,
            name: "LicenseInventoryNetUnitPrice",
            labelPL: "Cena jednostkowa netto",
            labelEN: "Net unit price",
            labelDE: "Einzelnettopreis",
            labelES: "Precio unitario neto",
            required: false);

        AttributeDefinition attrPurchaseVAT = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.AssetManagement,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.Numeric,
          controlType: AttributeControlType.SingleLineText,
          systemAttributeCode: SystemAttributeCode.LicenseInventoryPurchaseVAT,
          name: "LicenseInventoryPurchaseVAT",
          labelPL: "VAT",
          labelEN: "VAT",
          labelDE: "MwSt.",
          labelES: "TINA",
          required: false);

        AttributeDefinition attryGrossUnitPrice = AttributeDefinition.CreateSystem(
           dralaDexId: context.DralaDexId,
           module: MHModule.AssetManagement,
           businessObjectType: BusinessObjectType.LicenseInventory,
           dataType: AttributeDataType.Numeric,
           controlType: AttributeControlType.SingleLineText,
           systemAttributeCode: SystemAttributeCode.LicenseInventoryGrossUnitPrice,
           name: "LicenseInventoryGrossUnitPrice",
           labelPL: "Cena jednostkowa brutto",
           labelEN: "Gross unit price",
           labelDE: "Bruttostückpreis",
           labelES: "Precio unitario bruto",
           required: false);

        // The two quantity attributes are optional Numeric fields shown as single-line text and
        // placed at layout indices 19 and 20.
        AttributeDefinition attrQuantityPerUsers = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.AssetManagement,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.Numeric,
          controlType: AttributeControlType.SingleLineText,
          systemAttributeCode: SystemAttributeCode.LicenseInventoryQuantityPerUsers,
          name: "LicenseInventoryQuantityPerUsers",
          labelPL: "Ilość na użytkownika",
          labelEN: "Quantity per users",
          labelDE: "Anzahl pro Benutzer",
          labelES: "Quantity per users",
          required: false);

        AttributeDefinition attrQuantityPerComputers = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.AssetManagement,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.Numeric,
          controlType: AttributeControlType.SingleLineText,
          systemAttributeCode: SystemAttributeCode.LicenseInventoryQuantityPerComputers,
          name: "LicenseInventoryQuantityPerComputers",
          labelPL: "Ilość na komputer",
          labelEN: "Quantity per computers",
          labelDE: "Anzahl pro Computer",
          labelES: "Cantidad por ordenador",
          required: false);

        // Description is the only definition here that uses the MultiLineText control.
        AttributeDefinition attrDescription = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.AssetManagement,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.String,
          controlType: AttributeControlType.MultiLineText,
          systemAttributeCode: SystemAttributeCode.LicenseInventoryDescription,
          name: "LicenseInventoryDescription",
          labelPL: "Opis",
          labelEN: "Description",
          labelDE: "Beschreibung",
          labelES: "Descripción",
          required: false);

        // Definitions are added in creation order, which differs from their form order; a field's
        // position on the form comes only from layoutOrderIndex further down, not from the order
        // of these calls.
        await context.AttributeDefinitionDAORepository.AddAsync(attrName);
        await context.AttributeDefinitionDAORepository.AddAsync(attrType);
        await context.AttributeDefinitionDAORepository.AddAsync(attrKind);
        await context.AttributeDefinitionDAORepository.AddAsync(attrSoftwareProduct);
        await context.AttributeDefinitionDAORepository.AddAsync(attrOrganization);
        await context.AttributeDefinitionDAORepository.AddAsync(attrOrganizationalStructure);
        await context.AttributeDefinitionDAORepository.AddAsync(attrLocationStructure);
        await context.AttributeDefinitionDAORepository.AddAsync(attrLocation);
        await context.AttributeDefinitionDAORepository.AddAsync(attrSerialNo);
        await context.AttributeDefinitionDAORepository.AddAsync(attrInventoryNo);
        await context.AttributeDefinitionDAORepository.AddAsync(attrVendor);
        await context.AttributeDefinitionDAORepository.AddAsync(attrDistributorOrganization);
        await context.AttributeDefinitionDAORepository.AddAsync(attrExpiryDate);
        await context.AttributeDefinitionDAORepository.AddAsync(attrSupportDate);
        await context.AttributeDefinitionDAORepository.AddAsync(attrPurchaseDate);
        await context.AttributeDefinitionDAORepository.AddAsync(attrInvoiceNo);
        await context.AttributeDefinitionDAORepository.AddAsync(attrNetUnitPrice);
        await context.AttributeDefinitionDAORepository.AddAsync(attrPurchaseVAT);
        await context.AttributeDefinitionDAORepository.AddAsync(attryGrossUnitPrice);
        await context.AttributeDefinitionDAORepository.AddAsync(attrQuantityPerUsers);
        await context.AttributeDefinitionDAORepository.AddAsync(attrQuantityPerComputers);
        await context.AttributeDefinitionDAORepository.AddAsync(attrDescription);

        // Picks the form's name from the context's UserLanguage. Each of the four listed codes
        // gets its own name, and any other code falls to the discard arm, which returns
        // string.Empty instead of leaving the switch unmatched.
        string formName = context.UserLanguage switch
        {
            LanguageCode.EN_US => "Default license inventory form",
            LanguageCode.PL_PL => "Domyślny formularz licencji",
            LanguageCode.DE_DE => "Standardformular für Lizenzbestände",
            LanguageCode.ES_ES => "Formulario de licencia predeterminado",
            _ => string.Empty
        };

        // The form is active, in edit mode and required, with order 0, making it the first
        // Inventory form for LicenseInventory within this DralaDexId; isNew is false, so the
        // form is not flagged as newly added.
        FormDefinition form = FormDefinition.Create(
            context.DralaDexId,
            formName,
            module: MHModule.CMDB,
            businessObjectType: BusinessObjectType.LicenseInventory,
            type: FormDefinitionType.LicenseInventory,
            _default: true, isWorkflowForm: false, agent: true, user: true);

        // The form is added before any FormAttribute row, since each of those rows takes form.Id
        // as its formId.
        await context.FormDefinitionRepository.AddAsync(form);

        // Each FormAttribute takes the Label.Key of its attribute definition as its label, so form
        // and definition share one label key. Across the 22 rows, layoutOrderIndex runs from 0 to
        // 21 without gaps, all in layoutSectionNumber 1; the name field here is index 0 of section
        // 1.
        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            label: attrName.Label.Key,
            formId: form.Id,
            attributeId: attrName.Id,
            layoutOrderIndex: 0,
            layoutSectionNumber: 1));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            label: attrType.Label.Key,
            formId: form.Id,
            attributeId: attrType.Id,
            layoutOrderIndex: 1,
            layoutSectionNumber: 1));

        // Software product is placed at index 2, right after license type, even though license
        // kind was created between them.
        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            label: attrSoftwareProduct.Label.Key,
            formId: form.Id,
            attributeId: attrSoftwareProduct.Id,
            layoutOrderIndex: 2,
            layoutSectionNumber: 1));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            label: attrOrganization.Label.Key,
            formId: form.Id,
            attributeId: attrOrganization.Id,
            layoutOrderIndex: 3,
            layoutSectionNumber: 1));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            label: attrOrganizationalStructure.Label.Key,
            formId: form.Id,
            attributeId: attrOrganizationalStructure.Id,
            layoutOrderIndex: 4,
            layoutSectionNumber: 1));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            label: attrLocationStructure.Label.Key,
            formId: form.Id,
            attributeId: attrLocationStructure.Id,
            layoutOrderIndex: 5,
            layoutSectionNumber: 1));

        // Location text sits at index 6, directly after location structure at 5, so the two
        // location fields stay side by side.
        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            label: attrLocation.Label.Key,
            formId: form.Id,
            attributeId: attrLocation.Id,
            layoutOrderIndex: 6,
            layoutSectionNumber: 1));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            label: attrSerialNo.Label.Key,
            formId: form.Id,
            attributeId: attrSerialNo.Id,
            layoutOrderIndex: 7,
            layoutSectionNumber: 1));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            label: attrInventoryNo.Label.Key,
            formId: form.Id,
            attributeId: attrInventoryNo.Id,
            layoutOrderIndex: 8,
            layoutSectionNumber: 1));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            label: attrVendor.Label.Key,
            formId: form.Id,
            attributeId: attrVendor.Id,
            layoutOrderIndex: 9,
            layoutSectionNumber: 1));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            label: attrDistributorOrganization.Label.Key,
            formId: form.Id,
            attributeId: attrDistributorOrganization.Id,
            layoutOrderIndex: 10,
            layoutSectionNumber: 1));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            label: attrExpiryDate.Label.Key,
            formId: form.Id,
            attributeId: attrExpiryDate.Id,
            layoutOrderIndex: 11,
            layoutSectionNumber: 1));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           label: attrSupportDate.Label.Key,
           formId: form.Id,
           attributeId: attrSupportDate.Id,
           layoutOrderIndex: 12,
           layoutSectionNumber: 1));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           label: attrPurchaseDate.Label.Key,
           formId: form.Id,
           attributeId: attrPurchaseDate.Id,
           layoutOrderIndex: 13,
           layoutSectionNumber: 1));

        // Invoice number at index 14 follows the three date fields and comes before the price
        // fields.
        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           label: attrInvoiceNo.Label.Key,
           formId: form.Id,
           attributeId: attrInvoiceNo.Id,
           layoutOrderIndex: 14,
           layoutSectionNumber: 1));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           label: attrNetUnitPrice.Label.Key,
           formId: form.Id,
           attributeId: attrNetUnitPrice.Id,
           layoutOrderIndex: 15,
           layoutSectionNumber: 1));

        // The VAT field is the only form attribute given a defaultValue. It is a JSON string whose
        // NumericValue property matches the attribute's Numeric data type, and the escaped quotes
        // make the stored text {"NumericValue":23}. Changing the data type of attrPurchaseVAT
        // would leave this default in a shape built for numeric values.
        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           label: attrPurchaseVAT.Label.Key,
           formId: form.Id,
           attributeId: attrPurchaseVAT.Id,
           layoutOrderIndex: 16,
           layoutSectionNumber: 1,
           defaultValue: "{\"NumericValue\":23}"));

        // Gross unit price, held in attryGrossUnitPrice, follows VAT at index 17, so the three
        // price fields appear as net, VAT and gross in sequence.
        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           label: attryGrossUnitPrice.Label.Key,
           formId: form.Id,
           attributeId: attryGrossUnitPrice.Id,
           layoutOrderIndex: 17,
           layoutSectionNumber: 1));

        // License kind is placed at index 18, after the price fields, although it was the third
        // definition created and added.
        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           label: attrKind.Label.Key,
           formId: form.Id,
           attributeId: attrKind.Id,
           layoutOrderIndex: 18,
           layoutSectionNumber: 1));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           label: attrQuantityPerUsers.Label.Key,
           formId: form.Id,
           attributeId: attrQuantityPerUsers.Id,
           layoutOrderIndex: 19,
           layoutSectionNumber: 1));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           label: attrQuantityPerComputers.Label.Key,
           formId: form.Id,
           attributeId: attrQuantityPerComputers.Id,
           layoutOrderIndex: 20,
           layoutSectionNumber: 1));

        // Description closes the layout at index 21. A new field placed after it would take index
        // 22 in section 1 to keep the sequence contiguous.
        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
          context.DralaDexId,
          label: attrDescription.Label.Key,
          formId: form.Id,
          attributeId: attrDescription.Id,
          layoutOrderIndex: 21,
          layoutSectionNumber: 1));

        // CommitAsync is called once, after every add above, so the definitions, the form and its
        // form attributes are committed by this single call. If any earlier await throws,
        // execution never reaches it.
        await context.CommitAsync();
    }
}
