/*
 * Adds two system attribute definitions for issues, one for location structure and one for
 * organizational structure. Both are list-typed and both use the location-structure control.
 * SeedDataAsync builds each one through CreateAttribute and queues it on the attribute repository,
 * then commits once after both are queued. CreateAttribute sets the fields the two share: a new
 * Guid, the context's DralaDexId, not required, not user defined, the CMDB module, the default
 * business object, and a system translation of the label keyed from the attribute name.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueLocationStructureOrganizationalStructureDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var locationStructureAttribute = CreateAttribute(
                context,
                "IssueLocationStructure",
                "Struktura lokalizacyjna",
                "Location structure",
                "Standortstruktur",
                "Estructura de ubicación",
                AttributeDataType.List,
                SystemAttributeCode.IssueLocationStructure,
                AttributeControlType.LocationStructure);
            await context.AttributeDefinitionDAORepository.AddAsync(locationStructureAttribute);

            // This attribute also gets AttributeControlType.LocationStructure and the List data
            // type, the same pair as the attribute above; only the name, labels and system code
            // differ.
            var organizationalStructureAttribute = CreateAttribute(
                context,
                "IssueOrganizationalStructure",
                "Struktura organizacyjna",
                "Organizational structure",
                "Organisationsstruktur",
                "Estructura organizativa",
                AttributeDataType.List,
                SystemAttributeCode.IssueOrganizationalStructure,
                AttributeControlType.LocationStructure);
            await context.AttributeDefinitionDAORepository.AddAsync(organizationalStructureAttribute);

            // A single commit covers both additions queued above.
            await context.CommitAsync();
        }

        /// <summary>
        /// Callers pass the Polish text as label. Translation.CreateSystem receives the labels in
        /// the order English, Polish, German, Spanish. Name "IssueLocationStructure" gives the key
        /// "AttributeDefinition_Issue_IssueLocationStructure_Label". availableForForm defaults to
        /// true, and neither call in SeedDataAsync overrides it.
        /// </summary>
        private static AttributeDefinition CreateAttribute(DataAccess.Core.Context.DAOContext context, string name, string label, string labelEn, string labelDe, string labelEs, AttributeDataType dataType, Guid code, AttributeControlType controlType, bool availableForForm = true)
        {
            return new AttributeDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                DataType = dataType,
                Name = name,
                Label = Translation.CreateSystem($"AttributeDefinition_Issue_{name}_Label", labelEn, label, labelDe, labelEs),
                Required = false,
                UserDefined = false,
                Module = (int)MHModule.CMDB,
                BusinessObject = (int)BusinessObjectType.Default,
                SystemAttributeCode = code,
                ControlType = controlType,
                AvailableForForm = availableForForm
            };
        }
    }
}
