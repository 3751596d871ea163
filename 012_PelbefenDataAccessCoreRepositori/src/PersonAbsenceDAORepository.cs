/*
 * Reads, checks and removes person absences, adding person, date-range and access-level filters to
 * queries that all end in the overridden GetAllAsync. That override tells the grid filter and sort
 * handling how to treat the computed FullName columns of the absent person and the substitute,
 * then lets the base repository run the query. Access restrictions from
 * AbsenceAccessibleSpecification apply only when a level list is passed.
 */
using AutoMapper;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.PersonAbsences;
using Pelbefen.Domain.Specifications.Absences;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class PersonAbsenceDAORepository : CRUDDAORepository<PersonAbsence, PersonAbsenceEF>
{
  public PersonAbsenceDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
  {
  }

  protected override DbSet<PersonAbsenceEF> GetEntityRepository()
  {
    return _context.PersonAbsence;
  }

  public override Task<DataAccessResult<PersonAbsence>> GetAllAsync(IQueryable<PersonAbsenceEF> query,
    DataQuery dataQuery)
  {
    // The providers are applied to the grid request before the base call runs the query; for any
    // other member they return null, giving no custom expression.
    new DataFilterBuilder<PersonAbsenceEF>()
      .AddFilterProvider(filter =>
        {
          string nameToCompare = filter.Value?.ToString()?.ToUpper() ?? "";
          if (filter.Member == "Person.FullName")
          {
            // Case and spaces in the search text are ignored: "ann smith" becomes "ANNSMITH" and
            // matches Ann plus Smith, as does a fragment like "NNSMI"; spaces inside a stored name
            // are kept, so they can block a match.
            return x => (x.Person.FirstName.ToUpper() + x.Person.LastName.ToUpper())
              .Contains(nameToCompare.Replace(" ", ""));
          }

          if (filter.Member == "Substitute.FullName")
          {
            return x => (x.Substitute.FirstName.ToUpper() + x.Substitute.LastName.ToUpper()).Contains(
              nameToCompare.Replace(" ", ""));
          }

          return null;
        }
      )
      .AddSortProvider(x =>
      {
        if (x.Member == "Person.FullName")
        {
          // First name, a space, then last name, so people with the same first name are ordered by
          // last name.
          return q => q.Person.FirstName + " " + q.Person.LastName;
        }

        if (x.Member == "Substitute.FullName")
        {
          return q => q.Substitute.FirstName + " " + q.Substitute.LastName;
        }

        return null;
      })
      .BuildAndApply(dataQuery.DataSourceRequest);

    return base.GetAllAsync(query, dataQuery);
  }

  public virtual Task<DataAccessResult<PersonAbsence>> GetAllAsync(Guid personId, DateTime absenceStart,
    DateTime? absenceEnd)
  {
    // Overlap test with exclusive bounds: a stored absence from day 1 to day 5 does not clash with
    // one starting on day 5, and a null end on either side means no upper limit.
    var query = _context.PersonAbsence.Where(x => x.PersonId == personId &&
                                                  (x.AbsenceEnd == null || absenceStart < x.AbsenceEnd) &&
                                                  (absenceEnd == null || absenceEnd > x.AbsenceStart));

    return GetAllAsync(query, new DataQuery());
  }

  public Task<DataAccessResult<PersonAbsence>> GetAllAsync(DataQuery dataQuery,
    List<AbsenceDataAccessLevel>? accessLevels = null)
  {
    var query = _context.PersonAbsence.AsQueryable();
    // A null list adds no access restriction.
    if (accessLevels != null)
    {
      var spec = new AbsenceAccessibleSpecification(accessLevels);
      query = query.Where(spec.ToExpression());
    }

    return GetAllAsync(query, dataQuery);
  }

  public virtual Task<DataAccessResult<PersonAbsence>> GetAllForPersonAsync(Guid personId, DataQuery dataQuery,
    List<AbsenceDataAccessLevel>? accessLevels = null)
  {
    // Covers absences the person takes and ones where they stand in as substitute.
    var query = _context.PersonAbsence.Where(x => x.PersonId == personId || x.SubstituteId == personId);
    if (accessLevels != null)
    {
      var spec = new AbsenceAccessibleSpecification(accessLevels);
      query = query.Where(spec.ToExpression());
    }

    return GetAllAsync(query, dataQuery);
  }

  public Task<DataAccessResult<PersonAbsence>> GetAllAsNoTrackingNotEndedAndStarted()
  {
    IQueryable<PersonAbsenceEF> query = _context.PersonAbsence;
    // Current absences: started by now and ending now or later, a null end meaning still open.
    query = query.Where(x => (x.AbsenceEnd == null || x.AbsenceEnd >= DateTime.Now) &&
                             x.AbsenceStart <= DateTime.Now);

    return GetAllAsync(query.AsNoTracking(), new DataQuery());
  }

  public async Task<bool> Exists(
    Guid personId,
    DateTime absenceStart,
    DateTime? absenceEnd)
  {
    // Exact dates only: an absence that overlaps with other dates gives false.
    return await _context.PersonAbsence
      .AnyAsync(x =>
        x.PersonId == personId &&
        x.AbsenceStart == absenceStart &&
        x.AbsenceEnd == absenceEnd);
  }

  public Task<DataAccessResult<PersonAbsence>> AllInRange(
    Guid personId,
    DateTime absenceStart,
    DateTime? absenceEnd)
  {
    // Only absences lying wholly inside the range; a null end, stored or requested, fails the
    // comparison, so open-ended absences are not returned.
    var query = _context.PersonAbsence.AsNoTracking()
      .Where(x => x.PersonId == personId &&
                  x.AbsenceStart >= absenceStart &&
                  x.AbsenceEnd <= absenceEnd);

    return GetAllAsync(query, new DataQuery());
  }

  public void RemoveAll(string createdBy)
  {
    // RemoveRange only marks the matching rows; they are deleted when the context is saved.
    _context.RemoveRange(
      _context.PersonAbsence.Where(x =>
        x.CreatedBy == createdBy));
  }
}
