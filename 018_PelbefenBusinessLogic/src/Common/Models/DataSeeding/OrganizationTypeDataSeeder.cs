/*
 * Creates four organization types (customer, contractor, subcontractor and our organization), adds
 * them and commits them in one call. Each gets a new Guid, the context's DralaDexId and a fixed
 * system code. Its display name is chosen from the context's user language, so only the names vary
 * between languages.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    internal class OrganizationTypeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var lang = context.UserLanguage;

            string t1 = "";
            string t2 = "";
            string t3 = "";
            string t4 = "";
            // Only EN_US, PL_PL and DE_DE assign names. For any other language, ES_ES included,
            // all four names keep the values they were declared with. Example: with PL_PL, t2
            // becomes Dostawca and is used for the Contractor type.
            if (lang == LanguageCode.EN_US)
            {
                t1 = "Client";
                t2 = "Supplier";
                t3 = "Subcontractor";
                t4 = "Our organization";
            }
            else if (lang == LanguageCode.PL_PL)
            {
                t1 = "Klient";
                t2 = "Dostawca";
                t3 = "Podwykonawca";
                t4 = "Nasza organizacja";
            }
            else if (lang == LanguageCode.DE_DE)
            {
                t1 = "Klient";
                t2 = "Anbieter";
                t3 = "Subunternehmer";
                t4 = "Unsere Organisation";
            }

            // The names map in order: t1 is the customer, t2 the contractor, t3 the subcontractor
            // and t4 our organization.
            var customerOrganizationType = new OrganizationType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = t1,
                SystemCode = OrganizationTypeCode.Customer,
            };

            var contractor = new OrganizationType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = t2,
                SystemCode = OrganizationTypeCode.Contractor,
            };

            var Subcontractor = new OrganizationType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = t3,
                SystemCode = OrganizationTypeCode.Subcontractor,
            };

            var ourOrganization = new OrganizationType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = t4,
                SystemCode = OrganizationTypeCode.OurOrganization,
            };

            // All four types are staged first and then saved together by the single CommitAsync
            // below.
            await context.OrganizationTypesRepository.AddAsync(customerOrganizationType);
            await context.OrganizationTypesRepository.AddAsync(contractor);
            await context.OrganizationTypesRepository.AddAsync(Subcontractor);
            await context.OrganizationTypesRepository.AddAsync(ourOrganization);

            await context.CommitAsync();
        }
    }
}
