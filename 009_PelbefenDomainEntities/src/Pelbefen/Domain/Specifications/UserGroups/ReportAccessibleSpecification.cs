/*
 * Filters report definitions by report access levels, and a report passes if at least one
 * non-empty level accepts it. Within a level, up to three optional parts are joined with And: a
 * report id allow-list, authorship by the level's user, and the author's organizational units. The
 * levels are then joined with Or.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.Extensions;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.UserGroups
{
    public class ReportAccessibleSpecification : Utilities.Specifications.Specification<ReportDefinitionEF>
    {
        private List<ReportDataAccessLevel> accessLevels;
        private Guid userIdentityId;
        public ReportAccessibleSpecification(List<ReportDataAccessLevel> accessLevels, Guid userIdentityId)
        {
            this.accessLevels = accessLevels;
            this.userIdentityId = userIdentityId;
        }

        public override Expression<Func<ReportDefinitionEF, bool>> ToExpression()
        {
            Expression<Func<ReportDefinitionEF, bool>>? expression = null;
            foreach (var a in accessLevels.Where(x => !x.IsEmpty()))
            {
                Expression<Func<ReportDefinitionEF, bool>> internalExpression = asset => true;

                var level = a.ReportAccesslevel;
                if (level != null)
                {
                    // When AnyReport is true, every report passes this part regardless of
                    // AllowedReportIds.
                    internalExpression = internalExpression.And(x =>
                     level.AnyReport ||
                        (
                                level.AllowedReportIds.Contains(x.Id)
                        )
                       );
                }
                var aUserLevel = a.ReportWithUserDataAccessLevel;
                if (aUserLevel != null)
                {
                    // If UserAsAuthor is false, this part is false and the whole level grants
                    // nothing. If it is true, only reports whose author's PersonId equals the
                    // level's UserId pass. For example, a level with AnyReport true and
                    // UserAsAuthor true for user P keeps only P's reports.
                    internalExpression = internalExpression.And(x =>
                    aUserLevel.UserAsAuthor &&
                        (
                                x.UserIdentity.PersonId == a.UserId
                        )
                        );
                }
                var aOuLevel = a.ReportWithAuthorOrganizationalUnitDataAccessLevel;
                if (aOuLevel != null)
                {
                    // The report passes when any of its author's organization links points to a
                    // structure listed in AllowedOrganizationalUnits.
                    internalExpression = internalExpression.And(x =>
                     // jak ma przypisaną jednostkę organizacyjną
                     x.UserIdentity.Person.OrganizationPerson.Any(y => aOuLevel.AllowedOrganizationalUnits.Contains(y.OrganizationalStructureId!.Value))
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
                return (r => false);
            }
            return expression;
        }
    }
}
