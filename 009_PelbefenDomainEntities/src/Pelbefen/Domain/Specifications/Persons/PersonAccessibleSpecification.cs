/*
 * Builds an expression filter over persons from access levels, testing the organizations and units
 * linked through OrganizationPerson. Within a level the organization and unit tests are AND-ed,
 * and across levels the results are OR-ed. If there is no non-empty level, nothing matches.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.Persons;

public class PersonAccessibleSpecification : Specification<PersonEF>
{
    private static readonly Guid CIRelation_Uses_IsUsedBy = new("34D8C084-0FF0-455F-B79E-75C4901698CD");

    private List<PersonDataAccessLevel> accessLevels;

    public PersonAccessibleSpecification(List<PersonDataAccessLevel> accessLevels)
    {
        this.accessLevels = accessLevels;
    }

    public override Expression<Func<PersonEF, bool>> ToExpression()
    {
        Expression<Func<PersonEF, bool>> finalPredicate = null;

        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            Expression<Func<PersonEF, bool>> currentPredicate = ci => true;

            // organization based
            {
                PersonWithOrganizationDataAccessLevelParams organizationLevel = accessLevel.OrganizationAccessLevel;

                if (organizationLevel != null)
                {
                    // Allowed ids are lifted to Guid? so that Contains compares against the
                    // nullable OrganizationId on each link.
                    List<Guid?> allowedReporterOrganizations = [.. organizationLevel.AllowedOrganizations.Select(x => (Guid?)x)];
                    // A person passes with AnyOrganization, with any link to an allowed
                    // organization, or, when MyOrganization is set, with any link to one of the
                    // organizations in accessLevel.UserOrganizations.
                    currentPredicate = currentPredicate.And(x =>
                        organizationLevel.AnyOrganization ||
                        x.OrganizationPerson.Any(y => allowedReporterOrganizations.Contains(y.OrganizationId)) ||
                        (organizationLevel.MyOrganization && x.OrganizationPerson.Any(y => accessLevel.UserOrganizations.Contains(y.OrganizationId!.Value))));
                }
            }

            // organizational structure based
            {
                PersonWithOrganizationalUnitAccessLevelParams orgUnitLevel = accessLevel.OrganizationalUnitAccessLevel;

                if (orgUnitLevel != null)
                {
                    List<Guid?> allowedReporterOrganizationalStructures = [.. orgUnitLevel.AllowedOrganizationalUnits.Select(x => (Guid?)x)];
                    // There is no any-unit flag here: a person passes only through a link to an
                    // allowed unit or, with MyOrganizationalUnit, to one of the user's units. With
                    // allowed [u1] and that flag false, a person linked only to u2 fails.
                    currentPredicate = currentPredicate.And(x =>
                        x.OrganizationPerson.Any(y =>
                            allowedReporterOrganizationalStructures.Contains(y.OrganizationalStructureId))
                        ||
                        (orgUnitLevel.MyOrganizationalUnit &&
                        x.OrganizationPerson.Any(y => accessLevel.UserOrganizationalStructures.Contains(y.OrganizationalStructureId!.Value))));
                }
            }



            // Combine with OR
            finalPredicate = finalPredicate == null
                ? currentPredicate
                : finalPredicate.Or(currentPredicate);
        }

        return finalPredicate ?? (person => false);
    }
}
