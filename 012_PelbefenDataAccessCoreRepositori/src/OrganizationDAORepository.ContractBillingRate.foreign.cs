using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class OrganizationDAORepository : CRUDDAORepository<Organization, OrganizationEF>
    {

        /// <summary>
        /// Gets the first organization contract billing rate overlapping the given query's date range for the specified organization.
        /// </summary>
        public async Task<OrganizationContractBillingRate> GetFirstContractBillingRateForOrganizationId(Guid orgId, DataQuery dataQuery)
        {
            // The date filter appears twice: the outer Where drops organizations with no matching
            // category, and SelectMany repeats it so only matching, non-deleted categories are
            // returned. Change both together. Since the query ends in a projection, the filtered
            // Include/ThenInclude only take effect if EF Core applies them to the projected
            // categories.
            return await GetEntityRepository()
                .Include(x => x.BillingCategories.Where(y => !y.IsDeleted))
                .ThenInclude(x => x.BillingRates.Where(y => !y.IsDeleted))
                    .Where(x => x.Id == orgId)
                    .Where(x => x.BillingCategories.Any(y => !y.IsDeleted &&
                        ((y.ValidFrom <= dataQuery.FilterValidFrom && y.ValidTo >= dataQuery.FilterValidTo) ||
                                y.ValidFrom <= dataQuery.FilterValidFrom && !y.ValidTo.HasValue ||
                                y.ValidFrom >= dataQuery.FilterValidFrom && y.ValidTo <= dataQuery.FilterValidTo ||
                                y.ValidFrom <= dataQuery.FilterValidFrom && y.ValidTo >= dataQuery.FilterValidFrom ||
                                y.ValidFrom <= dataQuery.FilterValidTo && y.ValidTo >= dataQuery.FilterValidTo)))
                    .SelectMany(x => x.BillingCategories.Where(y => !y.IsDeleted &&
                        ((y.ValidFrom <= dataQuery.FilterValidFrom && y.ValidTo >= dataQuery.FilterValidTo) ||
                                y.ValidFrom <= dataQuery.FilterValidFrom && !y.ValidTo.HasValue ||
                                y.ValidFrom >= dataQuery.FilterValidFrom && y.ValidTo <= dataQuery.FilterValidTo ||
                                y.ValidFrom <= dataQuery.FilterValidFrom && y.ValidTo >= dataQuery.FilterValidFrom ||
                                y.ValidFrom <= dataQuery.FilterValidTo && y.ValidTo >= dataQuery.FilterValidTo)))

                .FirstOrDefaultAsync();
        }
    }
}
