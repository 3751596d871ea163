/*
 * Builds a query filter over PersonAbsenceEF rows from a list of access levels. Each non-empty
 * level becomes one condition, and the conditions are ORed, so a row passes if any single level
 * admits it.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.Extensions;
using System.Linq.Expressions;
using Pelbefen.Utilities.Specifications;

namespace Pelbefen.Domain.Specifications.Absences;

public class AbsenceAccessibleSpecification : Specification<PersonAbsenceEF>
{
  private readonly List<AbsenceDataAccessLevel> accessLevels;

  public AbsenceAccessibleSpecification(List<AbsenceDataAccessLevel> accessLevels)
  {
    this.accessLevels = accessLevels;
  }

  public override Expression<Func<PersonAbsenceEF, bool>> ToExpression()
  {
    Expression<Func<PersonAbsenceEF, bool>>? filterExpression = null;

    // Levels whose IsEmpty() is true are skipped. If the list is empty or every level is skipped,
    // the fallback at the end denies all rows.
    foreach (var level in accessLevels.Where(x => !x.IsEmpty()))
    {
      // The condition starts as true, so a level with no AbsenceAccessLevel admits every absence.
      Expression<Func<PersonAbsenceEF, bool>> currentFilter = ci => true;

      if (level.AbsenceAccessLevel != null)
      {
        AbsenceDataAccessLevelParams absLevel = level.AbsenceAccessLevel;
        // AnyAbsence admits every row; otherwise only rows whose PersonId is in AllowedPersonIds
        // pass. For example, levels with ids [A] and [B] together admit persons A or B.
        currentFilter = currentFilter.And(x => absLevel.AnyAbsence || absLevel.AllowedPersonIds.Contains(x.PersonId));
      }

      if (filterExpression == null)
      {
        filterExpression = currentFilter;
      }
      else
      {
        filterExpression = filterExpression.Or(currentFilter);
      }
    }

    return filterExpression ?? (ci => false);
  }
}
