using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
    {
        /// <summary>
        /// The person of the organization membership (OrganizationPerson) with the given id;
        /// null when the membership is unknown or has no person.
        /// </summary>
        public async Task<Person?> GetForOrganizationPerson(Guid organizationPersonId)
        {
            var person = await _context.OrganizationPerson.AsNoTracking()
                .Where(x => x.Id == organizationPersonId && x.PersonId != null)
                .Select(x => x.Person)
                .FirstOrDefaultAsync();
            return person == null ? null : mapper.Map<Person>(person);
        }
    }
}
