/*
 * Adds a reference attribute for the location structure to Document Management documents, shown as
 * a single-select control. It is the document counterpart of the CI relation location structure
 * attribute, with the same labels. It is queued and committed with no prior existence check.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionDocumentLocationStructureDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var attribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.Reference, AttributeControlType.SingleSelect,
                SystemAttributeCode.DocumentLocationStructure, "DocumentLocationStructure", "Struktura lokalizacyjna", "Location structure", "Standortstruktur", "Estructura de ubicación", false, true, true, false);
            await context.AttributeDefinitionDAORepository.AddAsync(attribute);
            await context.CommitAsync();
        }
    }
}
