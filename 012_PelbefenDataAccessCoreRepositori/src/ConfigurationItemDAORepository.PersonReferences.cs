using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class ConfigurationItemDAORepository : CRUDDAORepository<ConfigurationItem, ConfigurationItemEF>
    {

        /// <summary>
        /// Retrieves dictionary mapping login → ConfigurationItemId.
        /// logins: enumeration of login strings (case-insensitive comparison performed).
        /// </summary>
        public async Task<Dictionary<string, Guid>> GetByLoginsDictionary(IEnumerable<string> logins)
        {
            // Zero logins → immediate result
            if (logins == null || !logins.Any())
                return new Dictionary<string, Guid>();

            // Normalize: uppercase + distinct + remove empty/whitespace
            var uniqueLogins = logins
                .Where(l => !string.IsNullOrWhiteSpace(l))
                .Select(l => l.Trim().ToUpper())
                .Distinct()
                .ToList();

            // Input made only of null or whitespace logins normalizes to nothing, so the query is
            // skipped.
            if (!uniqueLogins.Any())
                return new Dictionary<string, Guid>();

            // The SQL filter is only a coarse substring match on the whole comma-separated field,
            // so "ANN" also matches "JOANNA"; exact token matching is done in memory below.
            var configurationItems = await _context.ConfigurationItem
                .Include(x => x.Person)
                .Where(x => x.PersonId.HasValue && x.Person.UserLogins != null)
                .Where(x => uniqueLogins.Any(login => x.Person.UserLogins.ToUpper().Contains(login)))
                .Select(x => new { x.Id, UserLogins = x.Person.UserLogins })
                .ToListAsync();

            // Flatten UserLogins and parse each token
            var tokensWithItems = configurationItems
                .SelectMany(p =>
                    p.UserLogins
                        .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                        .Select(token => new
                        {
                            Login = token,
                            p.Id
                        })
                )
                // filter only needed logins
                .Where(x => uniqueLogins.Contains(x.Login, StringComparer.OrdinalIgnoreCase))
                // first CI wins for duplicate logins
                .GroupBy(x => x.Login, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First().Id, StringComparer.OrdinalIgnoreCase);

            // Keys are the tokens as stored in UserLogins, not the uppercased input; grouping and
            // lookup ignore case, so "ann" and "Ann" on different items share one key. Which item
            // wins a duplicate login depends on query order, which is unspecified here.
            return tokensWithItems;
        }

    public async Task<int> UpdatePersonReference(Guid configurationItemId, Guid personId)
        {
            // ExecuteUpdateAsync bypasses the change tracker, so tracked instances keep the old
            // PersonId; the return value is the affected row count, 0 when the id does not exist.
            return await this.GetEntityRepository()
                .Where(x => x.Id == configurationItemId)
                .ExecuteUpdateAsync(setters => setters
                    .SetProperty(x => x.PersonId, personId));
        }

        public async Task<int> UpdatePersonReferenceConfigurationItem(Guid configurationItemId, Guid personId)
        {
            return await this.GetEntityRepository()
                .Where(x => x.Id == configurationItemId)
                .ExecuteUpdateAsync(setters => setters
                    .SetProperty(x => x.PersonId, personId));
        }

        /// <summary>
        /// Updates every item in the license inventory in one statement without loading entities; a
        /// null personId clears the holder on all of them.
        /// </summary>
        public async Task<int> UpdatePersonReferenceLicenseInventory(Guid licenseInventoryId, Guid? personId)
        {
            return await this.GetEntityRepository()
                .Where(x => x.LicenseInventoryId == licenseInventoryId)
                .ExecuteUpdateAsync(setters => setters
                    .SetProperty(x => x.PersonId, personId));
        }

        /// <summary>
        /// Same single-row update as UpdatePersonReference, but a null personId clears the holder.
        /// </summary>
        public async Task<int> UpdatePersonReferenceSoftwareIventory(Guid configurationItemId, Guid? personId)
        {
            return await this.GetEntityRepository()
                .Where(x => x.Id == configurationItemId)
                .ExecuteUpdateAsync(setters => setters
                    .SetProperty(x => x.PersonId, personId));
        }
    }
}
