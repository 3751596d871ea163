using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the attribute definitions for licence inventory records and the default Inventory form
/// that places all 22 of them in a single column, in the order given below.
/// </summary>
public class AttributeAndFormDefinitionLicenseInventoryDataSeeder : IDataSeeder
{
    /// <summary>
    /// Runs against the given context without checking for existing rows, so running it a second
    /// time adds a second set of definitions and a second form.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // Every attribute in this seeder is a system attribute of the CMDB module for
        // LicenseInventory, tied to the current DralaDexId. The code string repeats the
        // SystemAttributeCode name and must stay in step with it. The labels are given in Polish,
        // English, German and Spanish.
        AttributeDefinition attrName = AttributeDefinition.CreateSystem(
            dralaDexId: context.DralaDexId,
            module: MHModule.CMDB,
            businessObjectType: BusinessObjectType.LicenseInventory,
            dataType: AttributeDataType.String,
            controlType: AttributeControlType.SingleLineText,
            systemCode: SystemAttributeCode.LicenseInventoryName,
            code: "LicenseInventoryName",
            pl: "Nazwa",
            en: "Name",
            de: "Name",
            es: "Nombre",
            isRequired: true,
            isString: true,
            isDynamic: true,
            isRecordNumber: false);

        // Licence type is stored as Array through a ComboBox and is required, like name and
        // software product; the other attributes are optional.
        AttributeDefinition attrType = AttributeDefinition.CreateSystem(
           dralaDexId: context.DralaDexId,
           module: MHModule.CMDB,
           businessObjectType: BusinessObjectType.LicenseInventory,
           dataType: AttributeDataType.Array,
           controlType: AttributeControlType.SingleSelect,
           systemCode: SystemAttributeCode.LicenseInventoryLicenseType,
           code: "LicenseInventoryLicenseType",
           pl: "Typ licencji",
           en: "License type",
           de: "Lizenztyp",
           es: "Tipo de licencia",
           isRequired: true,
           isString: true,
           isDynamic: true,
           isRecordNumber: false);

        // Licence kind uses a ComboBox but stores a Number, unlike the other ComboBox attributes,
        // which store Array.
        AttributeDefinition attrKind = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.CMDB,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.Numeric,
          controlType: AttributeControlType.SingleSelect,
          systemCode: SystemAttributeCode.LicenseInventoryLicenseKind,
          code: "LicenseInventoryLicenseKind",
          pl: "Rodzaj licencji",
          en: "License kind",
          de: "Lizenzart",
          es: "Tipo de licencia",
          isRequired: false,
          isString: true,
          isDynamic: true,
          isRecordNumber: false);

        AttributeDefinition attrSoftwareProduct = AttributeDefinition.CreateSystem(
            dralaDexId: context.DralaDexId,
            module: MHModule.CMDB,
            businessObjectType: BusinessObjectType.LicenseInventory,
            dataType: AttributeDataType.Array,
            controlType: AttributeControlType.SingleSelect,
            systemCode: SystemAttributeCode.LicenseInventorySoftwareProduct,
            code: "LicenseInventorySoftwareProduct",
            pl: "Oprogramowanie",
            en: "Software product",
            de: "Softwareprodukt",
            es: "Producto de software",
            isRequired: true,
            isString: true,
            isDynamic: true,
            isRecordNumber: false);

        AttributeDefinition attrOrganization = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.CMDB,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.Array,
          controlType: AttributeControlType.SingleSelect,
          systemCode: SystemAttributeCode.LicenseInventoryOrganization,
          code: "LicenseInventoryOrganization",
          pl: "Organizacja",
          en: "Organization",
          de: "Organisation",
          es: "Organización",
          isRequired: false,
          isString: true,
          isDynamic: true,
          isRecordNumber: false);

        AttributeDefinition attrOrganizationalStructure = AttributeDefinition.CreateSystem(
            dralaDexId: context.DralaDexId,
            module: MHModule.CMDB,
            businessObjectType: BusinessObjectType.LicenseInventory,
            dataType: AttributeDataType.Array,
            controlType: AttributeControlType.SingleSelect,
            systemCode: SystemAttributeCode.LicenseInventoryOrganizationalStructure,
            code: "LicenseInventoryOrganizationalStructure",
            pl: "Struktura organizacyjna",
            en: "Organizational structure",
            de: "Organisatorische Struktur",
            es: "Estructura organizativa",
            isRequired: false,
            isString: true,
            isDynamic: true,
            isRecordNumber: false);

        AttributeDefinition attrLocationStructure = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.CMDB,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.Array,
          controlType: AttributeControlType.SingleSelect,
          systemCode: SystemAttributeCode.LicenseInventoryLocationStructure,
          code: "LicenseInventoryLocationStructure",
          pl: "Struktura lokalizacyjna",
          en: "Location structure",
          de: "Standortstruktur",
          es: "Estructura de ubicación",
          isRequired: false,
          isString: true,
          isDynamic: true,
          isRecordNumber: false);

        // Location is free text, unlike the location structure above it, which is a ComboBox
        // selection.
        AttributeDefinition attrLocation = AttributeDefinition.CreateSystem(
         dralaDexId: context.DralaDexId,
         module: MHModule.CMDB,
         businessObjectType: BusinessObjectType.LicenseInventory,
         dataType: AttributeDataType.String,
         controlType: AttributeControlType.SingleLineText,
         systemCode: SystemAttributeCode.LicenseInventoryLocation,
         code: "LicenseInventoryLocation",
         pl: "Lokalizacja",
         en: "Location",
         de: "Standort",
         es: "Ubicación",
         isRequired: false,
         isString: true,
         isDynamic: true,
         isRecordNumber: false);

        AttributeDefinition attrSerialNo = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.CMDB,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.String,
          controlType: AttributeControlType.SingleLineText,
          systemCode: SystemAttributeCode.LicenseInventorySerialNo,
          code: "LicenseInventorySerialNo",
          pl: "Nr seryjny",
          en: "Serial no",
          de: "Seriennummer",
          es: "Número de serie",
          isRequired: false,
          isString: true,
          isDynamic: true,
          isRecordNumber: false);

        AttributeDefinition attrInventoryNo = AttributeDefinition.CreateSystem(
           dralaDexId: context.DralaDexId,
           module: MHModule.CMDB,
           businessObjectType: BusinessObjectType.LicenseInventory,
           dataType: AttributeDataType.String,
           controlType: AttributeControlType.SingleLineText,
           systemCode: SystemAttributeCode.LicenseInventoryInventoryNo,
           code: "LicenseInventoryInventoryNo",
           pl: "Nr inwentaryzacyjny",
           en: "Inventory no",
           de: "Inventarnummer",
           es: "Número de inventario",
           isRequired: false,
           isString: true,
           isDynamic: true,
           isRecordNumber: false);

        AttributeDefinition attrVendor = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.CMDB,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.String,
          controlType: AttributeControlType.SingleLineText,
          systemCode: SystemAttributeCode.LicenseInventoryVendor,
          code: "LicenseInventoryVendor",
          pl: "Producent",
          en: "Vendor",
          de: "Produzent",
          es: "Proveedor",
          isRequired: false,
          isString: true,
          isDynamic: true,
          isRecordNumber: false);

        AttributeDefinition attrDistributorOrganization = AttributeDefinition.CreateSystem(
            dralaDexId: context.DralaDexId,
            module: MHModule.CMDB,
            businessObjectType: BusinessObjectType.LicenseInventory,
            dataType: AttributeDataType.Array,
            controlType: AttributeControlType.SingleSelect,
            systemCode: SystemAttributeCode.LicenseInventoryDistributorOrganization,
            code: "LicenseInventoryDistributorOrganization",
            pl: "Organizacja dostawcy",
            en: "Distributor organization",
            de: "Vertriebsorganisation",
            es: "Organización de distribuidores",
            isRequired: false,
            isString: true,
            isDynamic: true,
            isRecordNumber: false);

        // The three date attributes share the Date type and DatePicker control; none of them is
        // required.
        AttributeDefinition attrExpiryDate = AttributeDefinition.CreateSystem(
           dralaDexId: context.DralaDexId,
           module: MHModule.CMDB,
           businessObjectType: BusinessObjectType.LicenseInventory,
           dataType: AttributeDataType.DateTime,
           controlType: AttributeControlType.Date,
           systemCode: SystemAttributeCode.LicenseInventoryExpiryDate,
           code: "LicenseInventoryExpiryDate",
           pl: "Data wygaśnięcia",
           en: "Expiry date",
           de: "Verfallsdatum",
           es: "Fecha de caducidad",
           isRequired: false,
           isString: true,
           isDynamic: true,
           isRecordNumber: false);

        AttributeDefinition attrSupportDate = AttributeDefinition.CreateSystem(
           dralaDexId: context.DralaDexId,
           module: MHModule.CMDB,
           businessObjectType: BusinessObjectType.LicenseInventory,
           dataType: AttributeDataType.DateTime,
           controlType: AttributeControlType.Date,
           systemCode: SystemAttributeCode.LicenseInventorySupportDate,
           code: "LicenseInventorySupportDate",
           pl: "Data wsparcia",
           en: "Support date",
           de: "Supportdatum",
           es: "Fecha de soporte",
           isRequired: false,
           isString: true,
           isDynamic: true,
           isRecordNumber: false);

        AttributeDefinition attrPurchaseDate = AttributeDefinition.CreateSystem(
           dralaDexId: context.DralaDexId,
           module: MHModule.CMDB,
           businessObjectType: BusinessObjectType.LicenseInventory,
           dataType: AttributeDataType.DateTime,
           controlType: AttributeControlType.Date,
           systemCode: SystemAttributeCode.LicenseInventoryPurchaseDate,
           code: "LicenseInventoryPurchaseDate",
           pl: "Data zakupu",
           en: "Purchase date",
           de: "Kaufdatum",
           es: "Fecha de compra",
           isRequired: false,
           isString: true,
           isDynamic: true,
           isRecordNumber: false);

        AttributeDefinition attrInvoiceNo = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.CMDB,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.String,
          controlType: AttributeControlType.SingleLineText,
          systemCode: SystemAttributeCode.LicenseInventoryInvoiceNo,
          code: "LicenseInventoryInvoiceNo",
          pl: "Numer faktury",
          en: "Invoice number",
          de: "Rechnungsnummer",
          es: "Número de factura",
          isRequired: false,
          isString: true,
          isDynamic: true,
          isRecordNumber: false);

        // Net price, VAT and gross price are separate Number attributes; this seeder stores each
        // of them on its own and does not compute one from the others.
        AttributeDefinition attrNetUnitPrice = AttributeDefinition.CreateSystem(
            dralaDexId: context.DralaDexId,
            module: MHModule.CMDB,
            businessObjectType: BusinessObjectType.LicenseInventory,
            dataType: AttributeDataType.Numeric,
            controlType: AttributeControlType.Number,
            systemCode: SystemAttributeCode.LicenseInventoryNetUnitPrice,
            code: "LicenseInventoryNetUnitPrice",
            pl: "Cena jednostkowa netto",
            en: "Net unit price",
            de: "Einzelnettopreis",
            es: "Precio unitario neto",
            isRequired: false,
            isString: true,
            isDynamic: true,
            isRecordNumber: false);

        AttributeDefinition attrPurchaseVAT = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.CMDB,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.Numeric,
          controlType: AttributeControlType.Number,
          systemCode: SystemAttributeCode.LicenseInventoryPurchaseVAT,
          code: "LicenseInventoryPurchaseVAT",
          pl: "VAT",
          en: "VAT",
          de: "MwSt.",
          es: "TINA",
          isRequired: false,
          isString: true,
          isDynamic: true,
          isRecordNumber: false);

        AttributeDefinition attryGrossUnitPrice = AttributeDefinition.CreateSystem(
           dralaDexId: context.DralaDexId,
           module: MHModule.CMDB,
           businessObjectType: BusinessObjectType.LicenseInventory,
           dataType: AttributeDataType.Numeric,
           controlType: AttributeControlType.Number,
           systemCode: SystemAttributeCode.LicenseInventoryGrossUnitPrice,
           code: "LicenseInventoryGrossUnitPrice",
           pl: "Cena jednostkowa brutto",
           en: "Gross unit price",
           de: "Bruttostückpreis",
           es: "Precio unitario bruto",
           isRequired: false,
           isString: true,
           isDynamic: true,
           isRecordNumber: false);

        // The Spanish label of this attribute is the same as the English one.
        AttributeDefinition attrQuantityPerUsers = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.CMDB,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.Numeric,
          controlType: AttributeControlType.Number,
          systemCode: SystemAttributeCode.LicenseInventoryQuantityPerUsers,
          code: "LicenseInventoryQuantityPerUsers",
          pl: "Ilość na użytkownika",
          en: "Quantity per users",
          de: "Anzahl pro Benutzer",
          es: "Quantity per users",
          isRequired: false,
          isString: true,
          isDynamic: true,
          isRecordNumber: false);

        AttributeDefinition attrQuantityPerComputers = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.CMDB,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.Numeric,
          controlType: AttributeControlType.Number,
          systemCode: SystemAttributeCode.LicenseInventoryQuantityPerComputers,
          code: "LicenseInventoryQuantityPerComputers",
          pl: "Ilość na komputer",
          en: "Quantity per computers",
          de: "Anzahl pro Computer",
          es: "Cantidad por ordenador",
          isRequired: false,
          isString: true,
          isDynamic: true,
          isRecordNumber: false);

        AttributeDefinition attrDescription = AttributeDefinition.CreateSystem(
          dralaDexId: context.DralaDexId,
          module: MHModule.CMDB,
          businessObjectType: BusinessObjectType.LicenseInventory,
          dataType: AttributeDataType.String,
          controlType: AttributeControlType.MultiLineText,
          systemCode: SystemAttributeCode.LicenseInventoryDescription,
          code: "LicenseInventoryDescription",
          pl: "Opis",
          en: "Description",
          de: "Beschreibung",
          es: "Descripción",
          isRequired: false,
          isString: true,
          isDynamic: true,
          isRecordNumber: false);

        // The attributes are added in creation order, which differs from their order on the form;
        // every attribute created above must be added here, or the placement below that refers to
        // its Id points at an unsaved record.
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

        // The form name follows the seeding user's language, not a translation table, so the
        // stored form carries a single-language name; any language outside EN, PL, DE and ES
        // yields an empty name rather than an exception.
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
            formType: FormDefinitionType.Inventory,
            isActive: true,
            isNew: false,
            isEditMode: true,
            isRequired: true,
            order: 0);

        // The form is added before any FormAttribute so that form.Id is already set on the object
        // when the placements below read it; nothing is committed until the end.
        await context.FormDefinitionRepository.AddAsync(form);

        // Each FormAttribute pairs the form with one attribute by Id, and uses the attribute's
        // label key as its name so the label can be resolved per language later; this relies on
        // CreateSystem having assigned Id and Label before the attributes are saved.
        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            formName: attrName.Label.Key,
            formId: form.Id,
            attributeId: attrName.Id,
            order: 0,
            columnIndex: 1,
            isEditMode: true));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            formName: attrType.Label.Key,
            formId: form.Id,
            attributeId: attrType.Id,
            order: 1,
            columnIndex: 1,
            isEditMode: true));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            formName: attrSoftwareProduct.Label.Key,
            formId: form.Id,
            attributeId: attrSoftwareProduct.Id,
            order: 2,
            columnIndex: 1,
            isEditMode: true));

        // From this placement on, isEditMode is false; only name, licence type and software
        // product, which are also the required attributes, start in edit mode.
        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            formName: attrOrganization.Label.Key,
            formId: form.Id,
            attributeId: attrOrganization.Id,
            order: 3,
            columnIndex: 1,
            isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            formName: attrOrganizationalStructure.Label.Key,
            formId: form.Id,
            attributeId: attrOrganizationalStructure.Id,
            order: 4,
            columnIndex: 1,
            isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            formName: attrLocationStructure.Label.Key,
            formId: form.Id,
            attributeId: attrLocationStructure.Id,
            order: 5,
            columnIndex: 1,
            isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            formName: attrLocation.Label.Key,
            formId: form.Id,
            attributeId: attrLocation.Id,
            order: 6,
            columnIndex: 1,
            isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            formName: attrSerialNo.Label.Key,
            formId: form.Id,
            attributeId: attrSerialNo.Id,
            order: 7,
            columnIndex: 1,
            isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            formName: attrInventoryNo.Label.Key,
            formId: form.Id,
            attributeId: attrInventoryNo.Id,
            order: 8,
            columnIndex: 1,
            isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            formName: attrVendor.Label.Key,
            formId: form.Id,
            attributeId: attrVendor.Id,
            order: 9,
            columnIndex: 1,
            isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            formName: attrDistributorOrganization.Label.Key,
            formId: form.Id,
            attributeId: attrDistributorOrganization.Id,
            order: 10,
            columnIndex: 1,
            isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
            context.DralaDexId,
            formName: attrExpiryDate.Label.Key,
            formId: form.Id,
            attributeId: attrExpiryDate.Id,
            order: 11,
            columnIndex: 1,
            isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           formName: attrSupportDate.Label.Key,
           formId: form.Id,
           attributeId: attrSupportDate.Id,
           order: 12,
           columnIndex: 1,
           isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           formName: attrPurchaseDate.Label.Key,
           formId: form.Id,
           attributeId: attrPurchaseDate.Id,
           order: 13,
           columnIndex: 1,
           isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           formName: attrInvoiceNo.Label.Key,
           formId: form.Id,
           attributeId: attrInvoiceNo.Id,
           order: 14,
           columnIndex: 1,
           isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           formName: attrNetUnitPrice.Label.Key,
           formId: form.Id,
           attributeId: attrNetUnitPrice.Id,
           order: 15,
           columnIndex: 1,
           isEditMode: false));

        // The options JSON gives the VAT field a numeric value of 23 on this form; the value lives
        // on the form placement, so a form built elsewhere for the same attribute does not get it.
        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           formName: attrPurchaseVAT.Label.Key,
           formId: form.Id,
           attributeId: attrPurchaseVAT.Id,
           order: 16,
           columnIndex: 1,
           isEditMode: false,
           options: "{\"NumericValue\":23}"));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           formName: attryGrossUnitPrice.Label.Key,
           formId: form.Id,
           attributeId: attryGrossUnitPrice.Id,
           order: 17,
           columnIndex: 1,
           isEditMode: false));

        // The licence kind attribute is created third but placed at order 18, near the end of the
        // form; the order values, not the order of the AddAsync calls, set where a field appears.
        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           formName: attrKind.Label.Key,
           formId: form.Id,
           attributeId: attrKind.Id,
           order: 18,
           columnIndex: 1,
           isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           formName: attrQuantityPerUsers.Label.Key,
           formId: form.Id,
           attributeId: attrQuantityPerUsers.Id,
           order: 19,
           columnIndex: 1,
           isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
           context.DralaDexId,
           formName: attrQuantityPerComputers.Label.Key,
           formId: form.Id,
           attributeId: attrQuantityPerComputers.Id,
           order: 20,
           columnIndex: 1,
           isEditMode: false));

        await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
          context.DralaDexId,
          formName: attrDescription.Label.Key,
          formId: form.Id,
          attributeId: attrDescription.Id,
          order: 21,
          columnIndex: 1,
          isEditMode: false));

        // A single commit at the end writes the attribute definitions, the form and all of its
        // placements together; if any AddAsync throws before this point, nothing is committed.
        await context.CommitAsync();
    }
}
