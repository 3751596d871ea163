/*
 * Seeds the Product business object for the CMDB module in one pass. It builds eleven system
 * attribute definitions for the current DralaDexId and queues each with the attribute repository.
 * It then creates a default product form whose label depends on the user's language, links every
 * attribute to that form through FormAttribute rows, and commits once at the end. The form has to
 * exist before the assignments because each FormAttribute reads the form's Id and the attribute's
 * Id and label key from objects built earlier in the same method. Nothing is checked for existence
 * before it is added.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seed data for Asset Management > Product: 11 system AttributeDefinitions
/// plus one system default FormDefinition with its FormAttribute mapping.
/// </summary>
public class AttributeAndFormDefinitionProductDataSeeder : IDataSeeder
{
    /// <summary>
    /// All eleven definitions share the module, the business object type and the trailing flags
    /// (true, true, true, false). They differ in data type, control type, system code, key and the
    /// four labels, which are passed in Polish, English, German and Spanish order.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // ---------------------------------------------------------------
        // 1) PRODUCT ATTRIBUTES
        // ---------------------------------------------------------------

        // ProductType
        var attrType = AttributeDefinition.CreateSystem(
            context.DralaDexId, MHModule.CMDB, BusinessObjectType.Product,
            AttributeDataType.Reference, AttributeControlType.MultiSelect,
            SystemAttributeCode.ProductType, "ProductType",
            "Typ produktu", "Product type", "Produkttyp", "Tipo de producto",
            true, true, true, false);

        // ProductIdentifier
        var attrIdentifier = AttributeDefinition.CreateSystem(
            context.DralaDexId, MHModule.CMDB, BusinessObjectType.Product,
            AttributeDataType.String, AttributeControlType.SingleLineText,
            SystemAttributeCode.ProductIdentifier, "ProductIdentifier",
            "Identyfikator", "Identifier", "Kennung", "Identificador",
            true, true, true, false);

        // ProductStatus
        var attrStatus = AttributeDefinition.CreateSystem(
            context.DralaDexId, MHModule.CMDB, BusinessObjectType.Product,
            AttributeDataType.Numeric, AttributeControlType.SingleLineText,
            SystemAttributeCode.ProductStatus, "ProductStatus",
            "Status", "Status", "Status", "Estado",
            true, true, true, false);

        // ProductImage
        var attrImage = AttributeDefinition.CreateSystem(
            context.DralaDexId, MHModule.CMDB, BusinessObjectType.Product,
            AttributeDataType.Reference, AttributeControlType.MultiSelect,
            SystemAttributeCode.ProductImage, "ProductImage",
            "Obraz", "Image", "Bild", "Imagen",
            true, true, true, false);

        // ProductNetPrice
        var attrNetPrice = AttributeDefinition.CreateSystem(
            context.DralaDexId, MHModule.CMDB, BusinessObjectType.Product,
            AttributeDataType.Decimal, AttributeControlType.SingleLineText,
            SystemAttributeCode.ProductNetPrice, "ProductNetPrice",
            "Cena netto", "Net price", "Nettopreis", "Precio neto",
            true, true, true, false);
        // "n2" has the form of a .NET standard numeric format string for two decimal places, so
        // 1234.5 would read 1,234.50 under an en-US culture. The option is stored as raw JSON text
        // and is set on the entity before AddAsync runs. The Numeric VAT rate gets no such option.
        attrNetPrice.ControlOptions = "{\"DecimalPoint\":\"n2\"}";

        // ProductGrossPrice
        var attrGrossPrice = AttributeDefinition.CreateSystem(
            context.DralaDexId, MHModule.CMDB, BusinessObjectType.Product,
            AttributeDataType.Decimal, AttributeControlType.SingleLineText,
            SystemAttributeCode.ProductGrossPrice, "ProductGrossPrice",
            "Cena brutto", "Gross price", "Bruttopreis", "Precio bruto",
            true, true, true, false);
        // Uses the same two-decimal option as the net price, so both price attributes carry
        // identical settings.
        attrGrossPrice.ControlOptions = "{\"DecimalPoint\":\"n2\"}";

        // ProductVATRate
        var attrVATRate = AttributeDefinition.CreateSystem(
            context.DralaDexId, MHModule.CMDB, BusinessObjectType.Product,
            AttributeDataType.Numeric, AttributeControlType.SingleLineText,
            SystemAttributeCode.ProductVATRate, "ProductVATRate",
            "Stawka VAT", "VAT rate", "Mehrwertsteuersatz", "tipo de IVA",
            true, true, true, false);

        // ProductVendor
        var attrVendor = AttributeDefinition.CreateSystem(
            context.DralaDexId, MHModule.CMDB, BusinessObjectType.Product,
            AttributeDataType.String, AttributeControlType.SingleLineText,
            SystemAttributeCode.ProductVendor, "ProductVendor",
            "Producent", "Manufacturer", "Produzent", "Fabricante",
            true, true, true, false);

        // ProductModel
        var attrModel = AttributeDefinition.CreateSystem(
            context.DralaDexId, MHModule.CMDB, BusinessObjectType.Product,
            AttributeDataType.String, AttributeControlType.SingleLineText,
            SystemAttributeCode.ProductModel, "ProductModel",
            "Model", "Model", "Modell", "Modelo",
            true, true, true, false);

        // ProductUnit
        var attrUnit = AttributeDefinition.CreateSystem(
            context.DralaDexId, MHModule.CMDB, BusinessObjectType.Product,
            AttributeDataType.String, AttributeControlType.SingleLineText,
            SystemAttributeCode.ProductUnit, "ProductUnit",
            "Jednostka", "Unit", "Maßeinheit", "Unidad",
            true, true, true, false);

        // ProductTaskTemplate
        var attrTaskTemplate = AttributeDefinition.CreateSystem(
            context.DralaDexId, MHModule.CMDB, BusinessObjectType.Product,
            AttributeDataType.String, AttributeControlType.SingleLineText,
            SystemAttributeCode.ProductTaskTemplate, "ProductTaskTemplate",
            "Szablon wdrożenia", "Deployment template", "Installationsvorlage", "Plantilla de despliegue",
            true, true, true, false);

        // The attributes are queued one awaited call at a time in declaration order. The only
        // CommitAsync in the method comes after the form and its assignments.
        await context.AttributeDefinitionDAORepository.AddAsync(attrType);
        await context.AttributeDefinitionDAORepository.AddAsync(attrIdentifier);
        await context.AttributeDefinitionDAORepository.AddAsync(attrStatus);
        await context.AttributeDefinitionDAORepository.AddAsync(attrImage);
        await context.AttributeDefinitionDAORepository.AddAsync(attrNetPrice);
        await context.AttributeDefinitionDAORepository.AddAsync(attrGrossPrice);
        await context.AttributeDefinitionDAORepository.AddAsync(attrVATRate);
        await context.AttributeDefinitionDAORepository.AddAsync(attrVendor);
        await context.AttributeDefinitionDAORepository.AddAsync(attrModel);
        await context.AttributeDefinitionDAORepository.AddAsync(attrUnit);
        await context.AttributeDefinitionDAORepository.AddAsync(attrTaskTemplate);

        // ---------------------------------------------------------------
        // 2) FORM DEFINITIONS (Type=15)
        // ---------------------------------------------------------------

        // Product Default Form: includes every product attribute
        string productFormLabel = context.UserLanguage switch
        {
            LanguageCode.EN_US => "Default product form",
            LanguageCode.PL_PL => "Domyślny formularz produktu",
            LanguageCode.DE_DE => "Standardformular für Produkt",
            LanguageCode.ES_ES => "Formulario de producto predeterminado",
            _ => ""
        };

        // The label comes from the switch on context.UserLanguage above. Each of the four language
        // codes gets its own text, and any other value yields an empty string, so an unlisted
        // language produces a form with an empty label.
        var productDefaultForm = FormDefinition.Create(
            context.DralaDexId,
            productFormLabel,
            MHModule.CMDB,
            BusinessObjectType.Product,
            FormDefinitionType.Product,
            _default: true, isWorkflowForm: false, agent: true, user: true);

        // The form is added before the assignments below, and each of them passes
        // productDefaultForm.Id as its form reference.
        await context.FormDefinitionRepository.AddAsync(productDefaultForm);

        // FormAttributes: map the 11 product attributes to the product default form in display order.
        await SeedAttributeAssignment(productDefaultForm.Id, attrType, 0, true, context);
        // Display order differs from declaration order. Image is at 2, net price at 3, VAT rate at
        // 4 and gross price at 5, which places the VAT rate between the two prices. Status drops
        // to 7, after unit at 6. Only ProductType at 0 is passed with collapsed set to true.
        await SeedAttributeAssignment(productDefaultForm.Id, attrIdentifier, 1, false, context);
        await SeedAttributeAssignment(productDefaultForm.Id, attrImage, 2, false, context);
        await SeedAttributeAssignment(productDefaultForm.Id, attrNetPrice, 3, false, context);
        await SeedAttributeAssignment(productDefaultForm.Id, attrVATRate, 4, false, context);
        await SeedAttributeAssignment(productDefaultForm.Id, attrGrossPrice, 5, false, context);
        await SeedAttributeAssignment(productDefaultForm.Id, attrUnit, 6, false, context);
        await SeedAttributeAssignment(productDefaultForm.Id, attrStatus, 7, false, context);
        await SeedAttributeAssignment(productDefaultForm.Id, attrVendor, 8, false, context);
        await SeedAttributeAssignment(productDefaultForm.Id, attrModel, 9, false, context);
        // The task template closes the list at 10, so the eleven rows use the contiguous orders 0
        // through 10.
        await SeedAttributeAssignment(productDefaultForm.Id, attrTaskTemplate, 10, false, context);

        // This one commit covers the eleven attributes, the form and the eleven FormAttribute rows
        // together.
        await context.CommitAsync();
    }

    /// <summary>
    /// Builds one FormAttribute that ties an attribute to a form, reusing the attribute's Label.Key
    /// and taking the display order and collapsed flag from the caller. The fixed 1 and the three
    /// nulls are identical on every call. The helper only queues the row through
    /// FormAttributeRepository.AddAsync and never commits, so it depends on the caller's
    /// CommitAsync.
    /// </summary>
    private static async Task SeedAttributeAssignment(Guid formDefinitionId, AttributeDefinition attributeDefinition, int displayOrder, bool collapsed, DAOContext context)
    {
        var formAttribute = FormAttribute.Create(
            context.DralaDexId,
            attributeDefinition.Label.Key,
            formDefinitionId,
            attributeDefinition.Id,
            displayOrder,
            1,
            collapsed,
            null,
            null,
            null);
        await context.FormAttributeRepository.AddAsync(formAttribute);
    }
}
