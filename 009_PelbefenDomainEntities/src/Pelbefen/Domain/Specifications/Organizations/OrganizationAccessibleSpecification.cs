/*
 * Builds an expression filter over organizations from access levels. It ORs one predicate per
 * non-empty level, so an organization passes if any level admits it.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.Organizations;

public class OrganizationAccessibleSpecification(
    List<OrganizationDataAccessLevel> accessLevels
) : Specification<OrganizationEF>
{

    public override Expression<Func<OrganizationEF, bool>> ToExpression()
    {
        Expression<Func<OrganizationEF, bool>> finalPredicate = null;

        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            Expression<Func<OrganizationEF, bool>> currentPredicate = org => true;

            {
                OrganizationWithTypeDataAccessLevelParams typeLevel = accessLevel.TypeAccessLevel;

                // A null type level keeps the true seed and admits all organizations.
                if (typeLevel != null)
                {
                    // The test is on the organization's type, not its Id: with AnyType false and
                    // allowed types [t1], only organizations whose OrganizationTypeId is t1 pass.
                    currentPredicate = currentPredicate.And(x =>
                        typeLevel.AnyType ||
                        typeLevel.AllowedTypes.Contains(x.OrganizationTypeId));
                }
            }

            // Combine with OR
            finalPredicate = finalPredicate == null
                ? currentPredicate
                : finalPredicate.Or(currentPredicate);
        }

        // Without any non-empty level, every organization is rejected.
        return finalPredicate ?? (org => false);
    }
}
