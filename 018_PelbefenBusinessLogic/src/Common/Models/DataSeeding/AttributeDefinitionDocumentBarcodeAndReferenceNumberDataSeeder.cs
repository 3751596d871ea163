/*
 * Adds two single-line text attributes to Document Management documents: a barcode and a reference
 * number. Both are built with named flags: not required, unique, and available for forms. They are
 * queued in array order and saved by one commit. No check for existing system codes is made, so
 * every run queues both definitions.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionDocumentBarcodeAndReferenceNumberDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The named arguments show what the boolean flags mean; several other seeders pass the
            // same flags by position.
            var attributes = new AttributeDefinition[]
            {
                // DocumentBarcode
                AttributeDefinition.CreateSystem(
                    context.DralaDexId,
                    MHModule.DocumentManagement,
                    BusinessObjectType.Document,
                    AttributeDataType.String,
                    AttributeControlType.SingleLineText,
                    SystemAttributeCode.DocumentBarcode,
                    "DocumentBarcode",
                    "Kod kreskowy",
                    "Barcode",
                    "Barcode",
                    "Código de barras",
                    required: false,
                    unique: true,
                    awaiableForForm: true),

                // DocumentReferenceNumber
                AttributeDefinition.CreateSystem(
                    context.DralaDexId,
                    MHModule.DocumentManagement,
                    BusinessObjectType.Document,
                    AttributeDataType.String,
                    AttributeControlType.SingleLineText,
                    SystemAttributeCode.DocumentReferenceNumber,
                    "DocumentReferenceNumber",
                    "Numer referencyjny",
                    "Reference number",
                    "Referenznummer",
                    "Número de referencia",
                    required: false,
                    unique: true,
                    awaiableForForm: true),
            };

            // Each AddAsync is awaited before the next, and the commit comes only after both.
            foreach (var attribute in attributes)
                await context.AttributeDefinitionDAORepository.AddAsync(attribute);

            await context.CommitAsync();
        }
    }
}
