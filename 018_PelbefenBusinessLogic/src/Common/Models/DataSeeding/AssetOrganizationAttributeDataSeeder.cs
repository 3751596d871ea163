using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetOrganizationAttributeDataSeeder: IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // A required entity-dropdown attribute on assets, included in summaries. Its code must
            // match SystemAttributeCode.AssetOrganization wherever that code is looked up.
            var organizationAttributeDefinition = AttributeDefinition.CreateSystem(
                        dralaDexId: context.DralaDexId,
                        module: MHModule.AssetManagement,
                        businessObjectType: BusinessObjectType.Asset, 
                        dataType: AttributeDataType.LONG_ENTITY,
                        attributeControlType: AttributeControlType.ENTITYDROPDOWN, 
                        code: SystemAttributeCode.AssetOrganization,
                        nameAttribute: "AssetOrganization",
                        namePl: "Organizacja",
                        nameEn: "Organization",
                        nameDe: "Organisation",
                        nameEs: "Organización",
                        isSensitiveData: false,
                        includeInSummary: true,
                        isRequired: true,
                        isCreateSystemAttribute: false
                    );


            await context.AttributeDefinitionDAORepository.AddAsync(organizationAttributeDefinition);

            // Each run creates a new definition. Nothing here checks for an existing one, so
            // running it twice adds a duplicate.
            await context.CommitAsync();
        }
    }
}
