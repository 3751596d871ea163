/*
 * Filters issue work logs by work-log access levels, and a log is kept if any non-empty level
 * accepts it. Each level can add three rules about the log's author, joined with And: an allowed
 * person, membership in an allowed user group, and assignment to an allowed organizational unit.
 * The levels are joined with Or.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.Extensions;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.WorkLogs;

public class WorkLogAccessibleSpecification : Utilities.Specifications.Specification<IssueWorkLogEF>
{
    private readonly List<WorkLogDataAccessLevel> accessLevels;

    public WorkLogAccessibleSpecification(List<WorkLogDataAccessLevel> accessLevels)
    {
        this.accessLevels = accessLevels;
    }

    public override Expression<Func<IssueWorkLogEF, bool>> ToExpression()
    {
        Expression<Func<IssueWorkLogEF, bool>>? expression = null;
        foreach (var a in accessLevels.Where(x => !x.IsEmpty()))
        {
            Expression<Func<IssueWorkLogEF, bool>> internalExpression = _ => true;

            var wluLevel = a.WorkLogWithAuthorDataAccess;
            if (wluLevel != null)
            {
                // AnyWorkLog passes every log. Otherwise a log without a PersonId fails, and a log
                // with one passes only if that id is listed.
                internalExpression = internalExpression.And(x =>
                wluLevel.AnyWorkLog ||
                (x.PersonId.HasValue && wluLevel.AllowedPersonIds.Contains(x.PersonId!.Value))
                );
            }

            var wlugLevel = a.WorkLogWithAuthorInUserGroupDataAccess;
            if (wlugLevel != null)
            {
                // The null checks on Person and UserGroupMember make logs without an author, or
                // without group memberships, fail this rule.
                internalExpression = internalExpression.And(x =>
                // jak je przypisany autor do grupy
                x.Person != null && x.Person.UserGroupMember != null &&
                x.Person.UserGroupMember.Any(ug => wlugLevel.AllowedUserGroups.Contains(ug.UserGroupId))
                );
            }

            var aOuLevel = a.WorkLogWithAuthorOrganizationalUnitDataAccess;
            if (aOuLevel != null)
            {
                // For example, a level with only this rule and units {U} keeps the logs whose
                // author has an organization link to U.
                internalExpression = internalExpression.And(x =>
                 // jak ma przypisaną jednostkę organizacyjną
                 x.Person!.OrganizationPerson.Any(y => aOuLevel.AllowedOrganizationalUnits.Contains(y.OrganizationalStructureId!.Value))
                );
            }

            if (expression == null)
            {
                expression = internalExpression;
            }
            else
            {
                expression = expression.Or(internalExpression);
            }

        }

        if (expression == null)
        {
            return (ci => false);
        }
        return expression;
    }
}
