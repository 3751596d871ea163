/*
 * Adds a reference attribute for assets to Document Management documents, shown as a single-select
 * control. It is created through AttributeDefinition.CreateSystem, queued and committed. No
 * existence check comes before the add.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionDocumentAsstesDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var attribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.Reference, AttributeControlType.SingleSelect,
                SystemAttributeCode.DocumentAssets, "DocumentAssets", "Zasoby", "Assets", "Vermögenswerte", "Activos", false, true, true, false);
            await context.AttributeDefinitionDAORepository.AddAsync(attribute);

            await context.CommitAsync();
        }
    }
}
