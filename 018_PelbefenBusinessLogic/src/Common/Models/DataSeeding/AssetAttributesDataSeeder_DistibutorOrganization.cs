using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Adds phone number, department and supplier organization attributes to assets, each labeled
    /// in PL, EN, DE and ES.
    /// </summary>
    public class AssetAttributesDataSeeder_DistibutorOrganization : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var phoneNumberAttribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.AssetManagement, BusinessObjectType.Asset,
                AttributeDataType.String, AttributeControlType.SingleLineText, SystemAttributeCode.AssetPhoneNumber, "AssetPhoneNumber",
                labelPl: "Nr telefonu", labelEn: "Phone number", labelDe: "Telefonnummer", labelEs: "Número de teléfono");

            var departmentAttribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.AssetManagement, BusinessObjectType.Asset,
                AttributeDataType.String, AttributeControlType.SingleLineText, SystemAttributeCode.AssetDepartment, "AssetDepartment",
                labelPl: "Dział", labelEn: "Department", labelDe: "Abteilung", labelEs: "Departamento");

            // The supplier attribute stores an organization partner and uses the matching partner
            // control type, unlike the two plain text attributes above.
            var organizationAttribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.AssetManagement, BusinessObjectType.Asset,
                        AttributeDataType.OrganizationPartner, AttributeControlType.OrganizationPartner, SystemAttributeCode.AssetDistributorOrganization, "AssetDistributorOrganization",
                        labelPl: "Organizacja dostawcy", labelEn: "Supplier organization", labelDe: "Lieferantenorganisation", labelEs: "Organización del proveedor");

            AttributeDefinition[] newAttributes = [phoneNumberAttribute, departmentAttribute, organizationAttribute];

            foreach (var attr in newAttributes)
            {
                await context.AttributeDefinitionDAORepository.AddAsync(attr);
            }

            // All three attributes are written in a single commit after the loop.
            await context.CommitAsync();
        }
    }
}
