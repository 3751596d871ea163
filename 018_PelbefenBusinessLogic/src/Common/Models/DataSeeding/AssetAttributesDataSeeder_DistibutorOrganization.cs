/*
 * Creates three system asset attributes in the CMDB module, each labelled in Polish, English,
 * German and Spanish. Phone number and department are single-line string fields, and the supplier
 * organization is a single-select reference. The attributes are added in order and saved with one
 * commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetAttributesDataSeeder_DistibutorOrganization : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Each attribute is tied to the current DralaDexId and to its own SystemAttributeCode,
            // and its internal name matches that code.
            var phoneNumberAttribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.Asset,
                AttributeDataType.String, AttributeControlType.SingleLineText, SystemAttributeCode.AssetPhoneNumber, "AssetPhoneNumber",
                labelPL: "Nr telefonu", labelEN: "Phone number", labelDE: "Telefonnummer", labelES: "Número de teléfono");

            var departmentAttribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.Asset,
                AttributeDataType.String, AttributeControlType.SingleLineText, SystemAttributeCode.AssetDepartment, "AssetDepartment",
                labelPL: "Dział", labelEN: "Department", labelDE: "Abteilung", labelES: "Departamento");

            var organizationAttribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.Asset,
                        AttributeDataType.Reference, AttributeControlType.SingleSelect, SystemAttributeCode.AssetDistributorOrganization, "AssetDistributorOrganization",
                        labelPL: "Organizacja dostawcy", labelEN: "Supplier organization", labelDE: "Lieferantenorganisation", labelES: "Organización del proveedor");

            AttributeDefinition[] newAttributes = [phoneNumberAttribute, departmentAttribute, organizationAttribute];

            foreach (var attr in newAttributes)
            {
                await context.AttributeDefinitionDAORepository.AddAsync(attr);
            }

            // The commit runs only after all three AddAsync calls have completed, so the
            // attributes are persisted together.
            await context.CommitAsync();
        }
    }
}
