/*
 * Adds one required system attribute definition, AssetOrganization, for Asset objects in the CMDB
 * module and commits it. It is a single-select reference with labels in Polish, English, German
 * and Spanish.
 */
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
            var organizationAttributeDefinition = AttributeDefinition.CreateSystem(
                        dralaDexId: context.DralaDexId,
                        module: MHModule.CMDB,
                        businessObjectType: BusinessObjectType.Asset, 
                        dataType: AttributeDataType.Reference,
                        controlType: AttributeControlType.SingleSelect, 
                        systemAttributeCode: SystemAttributeCode.AssetOrganization,
                        name: "AssetOrganization",
                        labelPL: "Organizacja",
                        labelEN: "Organization",
                        labelDE: "Organisation",
                        labelES: "Organización",
                        required: true);


            // Stored through the attribute definition repository and committed right after. No
            // permissions or roles are touched.
            await context.AttributeDefinitionDAORepository.AddAsync(organizationAttributeDefinition);

            await context.CommitAsync();
        }
    }
}
