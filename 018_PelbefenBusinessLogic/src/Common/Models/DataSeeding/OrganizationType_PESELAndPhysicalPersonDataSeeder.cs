/*
 * Adds a unique numeric national ID attribute for organizations and a physical-person organization
 * type, then commits both in one call. The type's name follows the context's user language. The
 * attribute is built by AttributeDefinition.CreateSystem with four labels and a name taken from
 * the system code's member name.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class OrganizationType_PESELAndPhysicalPersonDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var lang = context.UserLanguage;
            string transl1 = "";
            // EN_US, PL_PL, DE_DE and ES_ES each set the name. Any other language leaves transl1
            // with the value it was declared with.
            if (lang == LanguageCode.EN_US)
            {
                transl1 = "Natural person";
            }
            else if (lang == LanguageCode.PL_PL)
            {
                transl1 = "Osoba fizyczna";
            }
            else if (lang == LanguageCode.DE_DE)
            {
                transl1 = "Natürliche Person";
            }
            else if (lang == LanguageCode.ES_ES)
            {
                transl1 = "Persona natural";
            }

            // nameof gives the SystemAttributeCode member name, which becomes the attribute name.
            // The four label strings follow it.
            var nationalIdNumberAttribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.Structures,
                BusinessObjectType.Organization,
                AttributeDataType.Numeric,
                AttributeControlType.None,
                SystemAttributeCode.OrganizationNationalIdNumber,
                nameof(SystemAttributeCode.OrganizationNationalIdNumber),
                "PESEL",
                "National Id Number",
                "Nationale Identifikationsnummer",
                "Número de identificación nacional"
            );
            // Unique is set on the built object before AddAsync, so the saved attribute carries
            // it.
            nationalIdNumberAttribute.Unique = true;

            await context.AttributeDefinitionDAORepository.AddAsync(nationalIdNumberAttribute);

            var physicalPersonOrganizationType = new OrganizationType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = transl1,
                SystemCode = OrganizationTypeCode.PhysicalPerson,
            };

            // Nothing is written until this commit, which saves the attribute and the type
            // together.
            await context.OrganizationTypesRepository.AddAsync(physicalPersonOrganizationType);
            await context.CommitAsync();
        }
    }
}
