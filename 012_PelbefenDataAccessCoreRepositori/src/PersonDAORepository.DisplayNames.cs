/*
 * Looks up readable names for people and their managers, fetching only the name columns rather
 * than whole entities. Each lookup returns the stored DisplayName when it is set, and otherwise
 * joins first and last name with a space. The three methods differ in how they find the person and
 * in what they return when no row matches.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System;
using System.Collections.Generic;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using System.Linq;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
    {

        public async Task<string> GetManagerDisplayNameFast(Guid personId)
        {
            // Only organization rows that name a manager qualify, and the manager's name columns
            // come through the navigation in a single query.
            var displayName = await _context.OrganizationPerson
                .Where(x => x.PersonId == personId && x.ManagerId != null)
                .Select(x => new { x.Manager.FirstName, x.Manager.LastName, x.Manager.DisplayName })
                .FirstOrDefaultAsync();

            // No manager row gives an empty string, while the person lookup below gives "-".
            if (displayName == null)
                return string.Empty;

            // For example, DisplayName "" with FirstName "Ann" and LastName "Lee" gives "Ann Lee".
            return !String.IsNullOrEmpty(displayName.DisplayName) ? displayName.DisplayName! : $"{displayName.FirstName} {displayName.LastName}";
        }

        public async Task<string> GetPersonDisplayNameFast(Guid? personId)
        {
            // Query filters are bypassed, so the DralaDexId check here is the only scoping of
            // the lookup.
            var displayName = await _context.Person.IgnoreQueryFilters()
                .Where(x => x.Id == personId && x.DralaDexId == _context.DralaDexId)
                .Select(x => new { x.FirstName, x.LastName, x.DisplayName })
                .FirstOrDefaultAsync();

            // Reached when the id is unknown or belongs to a different DralaDexId.
            if (displayName == null)
                return "-";

            return !String.IsNullOrEmpty(displayName.DisplayName) ? displayName.DisplayName! : $"{displayName.FirstName} {displayName.LastName}";
        }

        public async Task<string> GetPersonDisplayNameFastByUserIdAsync(Guid? id)
        {
            // Finds the person through the id of one of their user identities rather than by
            // person id, and this query keeps the context's query filters.
            var displayName = await _context.Person
                .Where(x => x.UserIdentity.Any(x => x.Id == id))
                .Select(x => new { x.FirstName, x.LastName, x.DisplayName })
                .FirstOrDefaultAsync();

            if (!String.IsNullOrEmpty(displayName!.DisplayName))
                return displayName.DisplayName!;

            return $"{displayName!.FirstName} {displayName.LastName}";
        }
    }
}
