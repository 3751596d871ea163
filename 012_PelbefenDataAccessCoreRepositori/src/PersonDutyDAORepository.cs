/*
 * Reads person duties from the PersonDuty set and maps them to domain objects through the CRUD
 * base class. The GetAllAsync override adds filtering and sorting on the person's full name, then
 * hands off to the base. The other query methods each build a filtered IQueryable and pass it,
 * with an empty DataQuery, through that same virtual GetAllAsync, so the full-name handling
 * applies to them too.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.PersonDuties;
using Pelbefen.Utilities.DataQueries;
using System.ComponentModel.Design;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class PersonDutyDAORepository : CRUDDAORepository<PersonDuty, PersonDutyEF>
    {
        public PersonDutyDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<PersonDutyEF> GetEntityRepository()
        {
            return _context.PersonDuty;
        }

        public override Task<DataAccessResult<PersonDuty>> GetAllAsync(IQueryable<PersonDutyEF> query, DataQuery dataQuery)
        {
            var filterBuilder = new DataFilterBuilder<PersonDutyEF>();
            filterBuilder.AddFilterProvider(filter =>
            {
                // A null filter value becomes an empty string, and the text is upper-cased for a
                // case-insensitive match.
                var filterValue = (filter.Value ?? "").ToString().ToUpper();

                // Matches against first and last name joined with no space, with spaces removed
                // from the filter text: "ann lee" becomes "ANNLEE", which matches a first name
                // "Ann" and a last name "Lee".
                if (filter.Member == $"Person.{nameof(Pelbefen.Domain.Entities.Users.Person.FullName)}")
                    return x => (x.Person.FirstName.ToUpper() + x.Person.LastName.ToUpper()).Contains(filterValue.Replace(" ", ""));

                // Any other member gets no custom filter from this provider.
                return null;
            }).AddSortProvider(filter =>
            {
                // Sorting uses "First Last" order, with a space between the names.
                if (filter.Member == $"Person.{nameof(Pelbefen.Domain.Entities.Users.Person.FullName)}")
                    return x => x.Person.FirstName + " " + x.Person.LastName;

                return null;
            }).BuildAndApply(dataQuery.DataSourceRequest);

            return base.GetAllAsync(query, dataQuery);
        }

        

        public virtual Task<DataAccessResult<PersonDuty>> GetAllAsync(Guid personId, DateTime dutyStart, DateTime? dutyEnd)
        {
            // Overlap test with strict bounds: a duty that ends exactly at dutyStart is excluded.
            // A null end on either side is treated as open-ended.
            var query = _context.PersonDuty.Where(x => x.PersonId == personId && (!x.DutyEnd.HasValue || dutyStart < x.DutyEnd) && (!dutyEnd.HasValue || dutyEnd > x.DutyStart));
            return GetAllAsync(query, new DataQuery());
        }

        public async Task<DataAccessResult<PersonDuty>> GetActiveAllAsync()
        {
            var DT = DateTime.UtcNow;
            // Both bounds are inclusive and compared to UTC time; rows with a null DutyEnd fail
            // the comparison and are left out.
            var query = _context.PersonDuty.Include(x => x.Person).Where(x => x.DutyStart <= DT && x.DutyEnd >= DT);
            return await GetAllAsync(query, new DataQuery());
        }
        

        public Task<DataAccessResult<PersonDuty>> GetAllAsNoTrackingNotEndedAndStarted()
        {
            IQueryable<PersonDutyEF> query = _context.PersonDuty;
            // Open-ended duties (null DutyEnd) are kept; this uses local time, not UTC.
            query = query.Where(x => (!x.DutyEnd.HasValue || x.DutyEnd >= DateTime.Now) && x.DutyStart <= DateTime.Now);
            return GetAllAsync(query.AsNoTracking(), new Utilities.DataQueries.DataQuery());
        }

        public async Task<bool> Exists(Guid personId, DateTime dutyStart, DateTime? dutyEnd)
        {
            // With a null dutyEnd, only duties with no end match.
            return await _context.PersonDuty.AnyAsync(x => x.PersonId == personId && x.DutyStart == dutyStart && x.DutyEnd == dutyEnd);
        }
    }
}
