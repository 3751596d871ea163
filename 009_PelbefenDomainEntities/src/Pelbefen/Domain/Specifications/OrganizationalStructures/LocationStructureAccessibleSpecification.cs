/*
 * Builds an expression filter over location structure units from access levels. Each non-empty
 * level admits either all units or those whose Id is in its allowed list, and a unit passes when
 * any level admits it.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.OrganizationalStructures;

public class LocationStructureAccessibleSpecification(
   List<LocationStructureDataAccessLevel> accessLevels
) : Specification<LocationStructureEF>
{
    public override Expression<Func<LocationStructureEF, bool>> ToExpression()
    {
        Expression<Func<LocationStructureEF, bool>> finalPredicate = null;

        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            Expression<Func<LocationStructureEF, bool>> currentPredicate = ci => true;

            {
                // The params come from DataAccessLevel; when they are null, the true seed is kept
                // and this level admits every unit.
                LocationStructureDataAccessLevelParams dataAccessLevel = accessLevel.DataAccessLevel;

                if (dataAccessLevel != null)
                {
                    currentPredicate = currentPredicate.And(x =>
                        dataAccessLevel.AnyLocationUnit ||
                        dataAccessLevel.AllowedLocationlUnits.Contains(x.Id));
                }
            }

            // Combine with OR
            finalPredicate = finalPredicate == null
                ? currentPredicate
                : finalPredicate.Or(currentPredicate);
        }

        // Reached as false when the list holds no non-empty level.
        return finalPredicate ?? (ci => false);
    }
}
