/*
 * Builds the visibility predicate for CRU contracts from access levels, filtering on department,
 * location and organizational unit. Within a non-empty level, each present group is joined by And.
 * Levels are joined by Or, and a level with no groups admits every contract. When no usable level
 * exists, the predicate admits none.
 */
using System.Linq.Expressions;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Specifications;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.Domain.Specifications.CRUContracts;

public class CRUContractAccessibleSpecification : Specification<CRUContractEF>
{
    private readonly List<CRUContractDataAccessLevel> accessLevels;
    public CRUContractAccessibleSpecification(List<CRUContractDataAccessLevel> accessLevels)
    {
        this.accessLevels = accessLevels;
    }

    public override Expression<Func<CRUContractEF, bool>> ToExpression()
    {
        Expression<Func<CRUContractEF, bool>> result = null;
        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            Expression<Func<CRUContractEF, bool>> newExpr = ci => true;

            #region Attributes
            CRUContractWithDepartmentDataAccessLevelParams departmentLevel = accessLevel.DepartmentAccessLevel;
            if (departmentLevel is not null)
            {
                // Lower-casing both the allowed names here and the column inside the expression
                // makes the comparison case-insensitive; for example, allowed "Sales" matches a
                // contract whose OxDepartment is "SALES".
                List<string> allowedDepartments = departmentLevel.AllowedDepartments.ConvertAll(x => x.ToLower());
                // AnyDepartments short-circuits the list check, so the allowed list is ignored
                // when it is set.
                newExpr = newExpr
                    .And(x =>
                        departmentLevel.AnyDepartments
                        || allowedDepartments.Contains(x.OxDepartment.ToLower())
                    );
            }


            CRUContractWithLocationDataAccessLevelParams locationLevel = accessLevel.LocationDataAccessLevel;
            if (locationLevel is not null)
            {
                // Uses the same case-insensitive scheme as departments, applied to OxLocation.
                List<string> allowedLocations = locationLevel.AllowedLocations.ConvertAll(x => x.ToLower());
                newExpr = newExpr
                    .And(x =>
                        locationLevel.AnyLocations
                        || allowedLocations.Contains(x.OxLocation.ToLower())
                    );
            }


            CRUContractWithOrganizationalUnitDataAccessLevelParams organizationalLevel = accessLevel.OrganizationalUnitAccessLevel;
            if (organizationalLevel is not null)
            {
                // A null OxOrganizationalStructureId is replaced before the lookup;
                // AnyOrganizationalUnits admits every unit.
                newExpr = newExpr
                    .And(x =>
                        organizationalLevel.AnyOrganizationalUnits
                        || organizationalLevel.AllowedOrganizationalUnits.Contains(x.OxOrganizationalStructureId ?? Guid.Empty)
                    );
            }
            #endregion

            #region Final Composition
            if (result is null)
            {
                result = newExpr;
            }
            else
            {
                result = result.Or(newExpr);
            }
            #endregion
        }

        // No usable level means no contract is visible.
        result ??= ci => false;

        return result;
    }
}
