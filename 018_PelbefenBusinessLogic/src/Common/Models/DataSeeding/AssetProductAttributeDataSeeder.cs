using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetProductAttributeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The variable name says organization, but this defines the AssetProduct attribute: a
            // required entity dropdown on assets, included in summaries.
            var organizationAttributeDefinition = AttributeDefinition.CreateSystem(
                        dralaDexId: context.DralaDexId,
                        module: MHModule.AssetManagement,
                        businessObjectType: BusinessObjectType.Asset,
                        dataType: AttributeDataType.LONG_ENTITY,
                        attributeControlType: AttributeControlType.ENTITYDROPDOWN, 
                        code: SystemAttributeCode.AssetProduct,
                        nameAttribute: "AssetProduct",
                        namePl: "Produkt",
                        nameEn: "Product",
                        nameDe: "Produkt",
                        nameEs: "Producto",
                        isSensitiveData: false,
                        includeInSummary: true,
                        isRequired: true,
                        isCreateSystemAttribute: false
                    );


            await context.AttributeDefinitionDAORepository.AddAsync(organizationAttributeDefinition);

            // There is no existence check here, so each run adds another definition.
            await context.CommitAsync();
        }
    }
}
