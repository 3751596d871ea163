/*
 * Creates two reference attributes on CMDB CI relations, both shown as single-select controls: one
 * for the organizational structure and one for the location structure. Each is built through
 * AttributeDefinition.CreateSystem under the context DralaDexId. Both are queued on the attribute
 * repository, and one commit then writes them. No lookup by system code comes before the adds, so
 * every run queues both definitions again.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionCIRelationOrganizationalLocationStructureDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The two calls differ only in system code, name and labels; the data type, control
            // and flags are the same.
            var attribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.CIRelation, AttributeDataType.Reference, AttributeControlType.SingleSelect,
                SystemAttributeCode.CIRelationOrganizationalStructure, "CIRelationOrganizationalStructure", "Struktura organizacyjna", "Organizational structure", "Organisatorische Struktur", "Estructura organizativa", false, true, true, false);
            var locStructureAttribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.CIRelation, AttributeDataType.Reference, AttributeControlType.SingleSelect,
                SystemAttributeCode.CIRelationLocationStructure, "CIRelationLocationStructure", "Struktura lokalizacyjna", "Location structure", "Standortstruktur", "Estructura de ubicación", false, true, true, false);
            await context.AttributeDefinitionDAORepository.AddAsync(attribute);
            await context.AttributeDefinitionDAORepository.AddAsync(locStructureAttribute);
            // One commit covers both adds, so neither is written before the other.
            await context.CommitAsync();
        }
    }
}
